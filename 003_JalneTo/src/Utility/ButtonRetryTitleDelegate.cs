/*
 * Declares a parameterless void delegate type; any matching method can be assigned.
 */
namespace JalneTo.Utility
{
    public delegate void ButtonRetryTitleDelegate();
}
