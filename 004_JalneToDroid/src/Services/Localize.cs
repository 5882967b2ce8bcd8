/*
 * Gives the translated texts a culture from the phone's Java default locale, and sets a chosen
 * culture on the calling thread.
 */
using System.Globalization;
using System.Threading;
using JalneTo.Contracts;
using JalneTo.Droid.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(Localize))]

namespace JalneTo.Droid.Services
{
    /// <summary>
    /// The phone's language for the translated texts.
    /// </summary>
    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo()
        {
            // Java writes locales as "en_US", but .NET wants "en-US", hence the Replace.
            var phoneLanguage = Java.Util.Locale.Default.ToString().Replace("_", "-");
            try
            {
                return new CultureInfo(phoneLanguage);
            }
            catch (CultureNotFoundException)
            {
                return new CultureInfo("en");
            }
        }

        public void SetLocale(CultureInfo ci)
        {
            // Only the current thread changes; both formatting and resource lookup follow it.
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }
    }
}
