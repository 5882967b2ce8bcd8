// Stands in for Xamarin.Essentials' Android start-up (Platform.Init).
using Android.App;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>
        /// Hands Essentials the activity; the Essentials stand-ins need nothing from it.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle)
        {
        }
    }
}
