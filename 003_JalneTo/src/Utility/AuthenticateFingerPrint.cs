/*
 * Declares a parameterless delegate type that returns nothing, used as a callback signature.
 */
namespace JalneTo.Utility
{
    public delegate void AuthenticateFingerPrint();
}
