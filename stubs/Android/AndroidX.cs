// Stands in for AndroidX.Fragment.App and AndroidX.Biometric: the fragment bases 004 derives from.
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object
    {
        /// <summary>
        /// The fragment's view; a fragment without a layout has none.
        /// </summary>
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnResume()
        {
        }
    }
}

namespace AndroidX.Biometric
{
    public class FingerprintDialogFragment : AndroidX.Fragment.App.Fragment
    {
    }
}
