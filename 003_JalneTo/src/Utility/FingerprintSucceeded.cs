/*
 * Declares a parameterless void delegate type; handlers neither take nor return values.
 */
namespace JalneTo.Utility
{
    public delegate void FingerprintSucceeded();
}
