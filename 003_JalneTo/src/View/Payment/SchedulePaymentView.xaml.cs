/*
 * Hosts the payment-scheduling screen, handing the chosen payment method, checkout cart command
 * and cart confirmation to its view model, then runs that view model's appearance command each
 * time the page shows, reporting any thrown error in a dialog.
 */
using System;
using Xamarin.Essentials;
using JalneTo.Logic.Commands.Payment;
using JalneTo.Logic.Models.Payment;
using JalneTo.ViewModel.Payment;
using PageResources = JalneTo.Resources.Strings;
using JalneTo.Utility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchedulePaymentView : ContentPage
    {
        public SchedulePaymentView(PaymentMethodBaseModel paymentMethod, CheckoutCartCommand checkoutCart, ConfirmCartResponseModel confirmCartResponse)
        {
            InitializeComponent();
            // The page's Navigation is passed so the view model can move between pages itself.
            BindingContext = new SchedulePaymentViewModel(Navigation, paymentMethod, checkoutCart, confirmCartResponse);
        }

        /// <summary>
        /// Relies on BindingContext still being the view model set in the constructor; otherwise
        /// the cast yields null and the resulting exception lands in the catch.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                (BindingContext as SchedulePaymentViewModel).OnPageAppearedCommand.Execute(null);
            }
            catch (Exception exception)
            {
                // The dialog receives the exception's stack trace alongside the generic message.
                await JalneTo.Utility.Dialog.ShowErrorDialogAsync(PageResources.ErrorMessageOopsSomethingWentWrong, exception.StackTrace);
            }
        }
    }
}
