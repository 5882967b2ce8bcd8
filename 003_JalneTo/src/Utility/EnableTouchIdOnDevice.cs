/*
 * Declares a parameterless void delegate type; handlers take no arguments and return nothing.
 */
namespace JalneTo.Utility
{
    public delegate void EnableTouchIdOnDevice();
}
