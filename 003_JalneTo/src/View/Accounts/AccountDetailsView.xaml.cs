/*
 * Code-behind for the account details page: it builds an AccountDetailsViewModel from the bill id,
 * account id and user account, then passes page appearance and tap gestures on to it. Each handler
 * catches exceptions and shows an error dialog with the stack trace, so errors do not escape the
 * async void handlers.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Resources;
using JalneTo.ViewModel.Accounts;
using Dialog = JalneTo.Utility.Dialog;

namespace JalneTo.View.Accounts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountDetailsView : ContentPage
    {
        public AccountDetailsView(long eBillId, long accountId, UserAccountsModel userAccount)
        {
            InitializeComponent();

            BindingContext = new AccountDetailsViewModel(Navigation, eBillId, accountId, userAccount);
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                (BindingContext as AccountDetailsViewModel).OnPageAppearedCommand.Execute(null);
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async void phoneNumberTap_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The tap's command parameter becomes a tel: URI so the platform dialer opens it;
                // a null parameter throws and goes to the catch.
                Device.OpenUri(new Uri($"tel:{((TappedEventArgs)e).Parameter.ToString()}"));
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private void viewMessageTap_Tapped(object sender, EventArgs e)
        {
            try
            {
                var viewModel = (AccountDetailsViewModel)BindingContext;
                viewModel.ShowInfoCommand.Execute(null);
            }
            catch (Exception ex)
            {
                Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async void viewMeterReadingTap_Tapped(object sender, EventArgs e)
        {
            try
            {
                var accountViewModel = (AccountDetailsViewModel)BindingContext;
                // Awaiting here keeps exceptions thrown by ViewMeterReadingDetails inside this try
                // block.
                await accountViewModel.ViewMeterReadingDetails();
            }
            catch (Exception ex)
            {
                Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
