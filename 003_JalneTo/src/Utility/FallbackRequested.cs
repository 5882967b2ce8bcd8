/*
 * Declares a parameterless void delegate type; it carries no data to handlers.
 */
namespace JalneTo.Utility
{
    public delegate void FallbackRequested();
}
