/*
 * Declares a contract to read the current CultureInfo and to set one.
 */
using System.Globalization;

namespace JalneTo.Contracts
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();

        void SetLocale(CultureInfo ci);
    }
}
