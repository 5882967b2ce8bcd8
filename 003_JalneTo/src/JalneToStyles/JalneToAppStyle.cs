/*
 * Chooses the phone or the tablet style dictionary from the main display's size divided by its
 * density, caches that choice in a static field and records it in IsTab.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JalneTo.JalneToStyles
{
    public class JalneToAppStyle : ResourceDictionary
    {
        const int smallWightResolution = 768;
        const int smallHeightResolution = 1280;
        private static ResourceDictionary _applicationStyle;
        private static bool _isTab = false;

        public static ResourceDictionary ApplicationStyle
        {
            // Detection runs only while the cache is null, so assigning null forces a fresh check
            // on the next read.
            get => _applicationStyle == null ? GetStyleInstance() : _applicationStyle;
            set => _applicationStyle = value;
        }

        public static bool IsTab { get => _isTab; set => _isTab = value; }

        public JalneToAppStyle()
        {
        }

        /// <summary>
        /// Each call rebuilds the dictionary and overwrites the cache.
        /// </summary>
        public static ResourceDictionary GetStyleInstance()
        {
            if (IsASmallDevice())
            {
                IsTab = false;
                _applicationStyle = new JalneToStyle();
            }
            else
            {
                IsTab = true;
                _applicationStyle = new JalneToTabStyle();
            }

            return _applicationStyle;
        }

        public static bool IsASmallDevice()
        {
            DisplayInfo display = DeviceDisplay.MainDisplayInfo;
            double width = display.Width;
            double height = display.Height;

            // Both scaled dimensions must be within the limits; for example, 1080x1920 at density
            // 3 gives 360x640, so the device counts as small.
            if (width / display.Density <= smallWightResolution && height / display.Density <= smallHeightResolution)
            {
                return true;
            }
            return false;
        }

    }
}
