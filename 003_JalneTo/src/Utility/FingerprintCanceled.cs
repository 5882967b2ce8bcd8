/*
 * Declares a parameterless void delegate type whose handlers receive no arguments.
 */
namespace JalneTo.Utility
{
    public delegate void FingerprintCanceled();
}
