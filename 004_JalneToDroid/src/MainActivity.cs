using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Card.IO;
using JalneTo.Droid.Services;
using Xamarin.Forms.Platform.Android;

namespace JalneTo.Droid
{
    /// <summary>
    /// The app's start on the phone: brings up the platform services and loads the Forms app.
    /// </summary>
    public class MainActivity : FormsAppCompatActivity
    {
        public const int CARD_SCAN_REQUEST_CODE = 101;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Rg.Plugins.Popup.Popup.Init(this);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }

        /// <summary>
        /// The card scanner started by CardService answers here; the card waits in InfoShareHelper
        /// until the page reads it.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == CARD_SCAN_REQUEST_CODE && data != null && data.HasExtra(CardIOActivity.ExtraScanResult))
            {
                InfoShareHelper.Instance.CardInfo = data.GetParcelableExtra(CardIOActivity.ExtraScanResult).JavaCast<CreditCard>();
            }
        }
    }
}
