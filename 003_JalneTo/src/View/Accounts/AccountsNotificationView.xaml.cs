/*
 * Code-behind page that builds its own view model, runs that model's screen-appeared command each
 * time the page shows, and clears list selection after a tap; errors in either handler appear in
 * an error dialog with the stack trace.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel.Accounts;
using static JalneTo.Utility.Dialog;

namespace JalneTo.View.Accounts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountsNotificationView : ContentPage
    {
        public AccountsNotificationView()
        {
            InitializeComponent();
            // OnAppearing casts BindingContext back to this type, so replacing it with another
            // type would make the cast null and throw into the catch.
            BindingContext = new AccountsNotificationViewModel();
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                (BindingContext as AccountsNotificationViewModel).OnScreenAppearedCommand.Execute(null);
            }
            catch (Exception er)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, er.StackTrace);
            }
        }

        private async void AccountNotifications_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Null items are ignored; otherwise clearing SelectedItem removes the tapped row's
                // highlight.
                if (e.Item == null)
                    return;
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception er)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, er.StackTrace);
            }
        }
    }
}
