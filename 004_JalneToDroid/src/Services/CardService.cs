/*
 * Dependency-service implementation that launches the card.io scanner activity. It then converts
 * the scan result, which something else stores in InfoShareHelper, into the shared CardInfo model.
 * Call StartCapture first, then call GetScannedCardInfo once the scanner activity has returned.
 * Each stored scan can be read only once.
 */
using Android.App;
using Android.Content;
using Card.IO;
using JalneTo.Contracts;
using JalneTo.Droid.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(CardService))]

namespace JalneTo.Droid.Services
{
    public class CardService : ICardService
    {
        /// <summary>
        /// Set from Forms.Context on every StartCapture call; it is null if that context is not an
        /// Activity.
        /// </summary>
        Activity activity;
        public void StartCapture()
        {
            InitCardService();

            // The extras require expiry and CVV, skip the postal code and hide the card.io logo.
            Intent scanIntent = new Intent(activity, typeof(CardIOActivity));

            // customize these values to suit your needs.
            scanIntent.PutExtra(CardIOActivity.ExtraRequireExpiry, true);
            scanIntent.PutExtra(CardIOActivity.ExtraRequireCvv, true);
            scanIntent.PutExtra(CardIOActivity.ExtraRequirePostalCode, false);
            scanIntent.PutExtra(CardIOActivity.ExtraHideCardioLogo, true);
            scanIntent.PutExtra("io.card.payment.intentSenderIsPayPal", false);

            // The result comes back through the launching activity with request code 101. It is
            // not returned to this class.
            activity.StartActivityForResult(scanIntent, 101);
        }

        public CardInfo GetScannedCardInfo()
        {
            // Stays default when nothing has been stored yet, so callers get default rather than
            // an exception.
            CardInfo cardInfo = default;
            if (InfoShareHelper.Instance != null && InfoShareHelper.Instance.CardInfo != null)
            {
                CreditCard scannedCardInfo = InfoShareHelper.Instance.CardInfo;
                cardInfo = new CardInfo
                {
                    CardholderName = scannedCardInfo.CardholderName,
                    CardNumber = scannedCardInfo.CardNumber,
                    CardType = scannedCardInfo.CardType.Name,
                    Cvv = scannedCardInfo.Cvv,
                    ExpiryMonth = scannedCardInfo.ExpiryMonth,
                    ExpiryYear = scannedCardInfo.ExpiryYear,
                    FormattedCardNumber = scannedCardInfo.FormattedCardNumber,
                    IsExpiryValid = scannedCardInfo.IsExpiryValid,
                    LastFourDigitsOfCardNumber = scannedCardInfo.LastFourDigitsOfCardNumber,
                    PostalCode = scannedCardInfo.PostalCode
                };

                // Clearing the stored card means a second call for the same scan returns default.
                InfoShareHelper.Instance.CardInfo = default;
                return cardInfo;
            }
            return cardInfo;
        }

        void InitCardService()
        {
            var context = Forms.Context;
            activity = context as Activity;
        }
    }
}
