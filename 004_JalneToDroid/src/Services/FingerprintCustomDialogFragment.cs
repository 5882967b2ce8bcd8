/*
 * Fingerprint dialog fragment from AndroidX Biometric that keeps the base layout unchanged. On
 * resume it tints a held icon view grey, if one is present.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Biometric;
using AndroidX.Fragment.App;
using Xamarin.Forms.Internals;

namespace JalneTo.Droid.Services
{
    public class FingerprintCustomDialogFragment : FingerprintDialogFragment
    {
        public FingerprintCustomDialogFragment()
        {
        }
        Android.Widget.ImageView _icon;
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
        public override void OnResume()
        {
            base.OnResume();

            // Without an icon view, resuming does nothing beyond the base behaviour.
            if (_icon is null)
                return;

            // The colour filter tints the icon grey each time the fragment resumes.
            _icon.SetColorFilter(Android.Graphics.Color.Gray);
        }

    }
}
