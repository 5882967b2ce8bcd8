// Stands in for Google Pay (Android.Gms.Wallet): the pay sheet pays with the token a test set in
// TestPhone.GooglePayToken; with none, the user closes it unpaid.
using Android.App;

namespace Android.Gms.Wallet
{
    public static class WalletClass
    {
        public static PaymentsClient GetPaymentsClient(Activity activity) => new();
    }

    public class PaymentsClient : Java.Lang.Object
    {
        /// <summary>
        /// Whether the phone can pay with Google Pay.
        /// </summary>
        public System.Threading.Tasks.Task<bool> IsReadyToPayAsync() => System.Threading.Tasks.Task.FromResult(true);

        /// <summary>
        /// Shows the pay sheet for the total; the payment data, or null when the user did not pay.
        /// </summary>
        public System.Threading.Tasks.Task<PaymentData> LoadPaymentDataAsync(double total)
        {
            var token = TestPhone.GooglePayToken;
            return System.Threading.Tasks.Task.FromResult(token == null ? null : new PaymentData(new PaymentMethodToken(token)));
        }
    }

    public sealed class PaymentData : Java.Lang.Object
    {
        internal PaymentData(PaymentMethodToken paymentMethodToken) => PaymentMethodToken = paymentMethodToken;

        public PaymentMethodToken PaymentMethodToken { get; }
    }

    public sealed class PaymentMethodToken : Java.Lang.Object
    {
        internal PaymentMethodToken(string token) => Token = token;

        /// <summary>
        /// The payment gateway's token for the card the user chose.
        /// </summary>
        public string Token { get; }
    }
}
