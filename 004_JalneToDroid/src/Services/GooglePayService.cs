/*
 * Android's IPaymentService, registered with DependencyService. Each AuthorizePayment call asks
 * Google Pay whether the device is ready and stores and announces that answer through
 * CanMakePaymentsUpdated. Only when ready does it open the pay sheet for the total, passing the
 * returned token to AuthorizationComplete.
 */
using System;
using Android.App;
using Android.Gms.Wallet;
using JalneTo.Contracts;
using JalneTo.Droid.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(GooglePayService))]

namespace JalneTo.Droid.Services
{
    /// <summary>
    /// Pays with Google Pay: the pay sheet's token goes to AuthorizationComplete; an unpaid sheet
    /// raises nothing.
    /// </summary>
    public class GooglePayService : IPaymentService
    {
        public event EventHandler CanMakePaymentsUpdated;

        public event EventHandler<string> AuthorizationComplete;

        public bool CanMakePayments { get; private set; }

        public async void AuthorizePayment(double total)
        {
            var client = WalletClass.GetPaymentsClient((Activity)Forms.Context);
            // Checked again on every call, and the event below fires whether the answer is yes or
            // no.
            CanMakePayments = await client.IsReadyToPayAsync();
            CanMakePaymentsUpdated?.Invoke(this, EventArgs.Empty);
            if (!CanMakePayments)
                return;

            var paymentData = await client.LoadPaymentDataAsync(total);
            if (paymentData != null)
                AuthorizationComplete?.Invoke(this, paymentData.PaymentMethodToken.Token);
        }
    }
}
