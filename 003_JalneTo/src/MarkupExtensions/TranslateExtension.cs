/*
 * Looks up localized strings for XAML in the JalneTo.Resources.Strings resources, using the device
 * culture from the platform localizer on iOS and Android.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Contracts;

namespace JalneTo.MarkupExtensions
{
    // You exclude the 'Extension' suffix when using in Xaml markup
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        /// <summary>
        /// Lazy builds the ResourceManager once, on first use, and every instance shares it.
        /// </summary>
        static readonly Lazy<ResourceManager> _resMgr = new Lazy<ResourceManager>(() => new ResourceManager("JalneTo.Resources.Strings", typeof(TranslateExtension).GetTypeInfo().Assembly)); 
        readonly CultureInfo _ci;

        public TranslateExtension()
        {             
            // initialize culture when the extension is created
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS || Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                // On other platforms _ci stays null, and GetString then falls back to the current
                // UI culture.
                _ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
            }
        }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null Text gives an empty string.
            if (Text == null)
            {
                return "";
            }
            var translation = _resMgr.Value.GetString(Text, _ci);            
            // A key with no resource entry returns the key text itself, so a missing translation
            // shows its key.
            if (translation == null)
            {
                translation = Text;
            }
            return translation;
        }
    }
}
