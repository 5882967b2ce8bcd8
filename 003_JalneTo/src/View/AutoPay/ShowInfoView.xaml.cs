/*
 * Handles two taps on this page: each pops the navigation stack back to its root, then sends a
 * MessagingCenter string message, "AddAccounts" or "ViewAutopayScreen", for subscribers elsewhere
 * to act on.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Resources;
using JalneTo.Utility;

namespace JalneTo.View.AutoPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowInfoView : ContentPage
    {
        public ShowInfoView()
        {
            InitializeComponent();
        }

        private async void AccountTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The cast throws if the main page is not a HomeView, and the catch below then
                // shows the error dialog.
                HomeView home = (HomeView)App.Current.MainPage;
                await this.Navigation.PopToRootAsync();
                home.CurrentPage = home.Children[0];
                MessagingCenter.Send<string>("ShowInfoView", "AddAccounts");
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private void AutopayTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // This pop is not awaited, so the message below is sent while the pop may still be
            // running.
            this.Navigation.PopToRootAsync();
            MessagingCenter.Send<string>("ShowInfoView", "ViewAutopayScreen");
        }
    }
}
