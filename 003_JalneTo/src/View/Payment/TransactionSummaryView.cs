/*
 * Builds a transaction summary page from a checkout response, an error message and an optional
 * order date, all passed to a view model set as the binding context. On each appearance it asks
 * for an app rating, through a platform service on iOS and a store review plugin elsewhere.
 */
using System;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Models.Payment;
using JalneTo.ViewModel.Payment;
namespace JalneTo.View.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionSummaryView : Xamarin.Forms.ContentPage
    {
        public TransactionSummaryView(CheckoutCartResponseModel checkoutCartResponse, string errorMessage)
        {
            InitializeComponent();
            BindingContext = new TransactionSummaryViewModel(Navigation, checkoutCartResponse, errorMessage);
        }

        public TransactionSummaryView(CheckoutCartResponseModel checkoutCartResponse, string errorMessage, DateTime orderDate)
        {
            // This overload sets the binding context before loading the XAML, so bindings see the
            // view model on their first evaluation.
            BindingContext = new TransactionSummaryViewModel(Navigation, checkoutCartResponse, errorMessage, orderDate);
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            Navigation.PopAsync();

            // Returning true marks the press as handled, so the default back navigation does not
            // run again after the explicit pop.
            return true;
        }

        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                Xamarin.Forms.DependencyService.Get<Utility.IAppRating>().RateApp();
            }
            else
            {
                await Plugin.StoreReview.CrossStoreReview.Current.RequestReview(false);
            }
        }
    }
}
