/*
 * Binds an EditCardMethodViewModel built from the page's Navigation and a wallet id, then runs its
 * page-appeared command each time the page appears.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Utility;
using JalneTo.ViewModel.Wallet;

namespace JalneTo.View.Wallet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditCardMethodView : ContentPage
    {
        public EditCardMethodView(long walletId)
        {
            InitializeComponent();

            BindingContext = new EditCardMethodViewModel(Navigation, walletId);
        }

        protected override async void OnAppearing()
        {
            // Because OnAppearing is async void, an exception escaping it would reach no caller,
            // so failures are caught here and shown in an error dialog with the stack trace.
            try
            {
                base.OnAppearing();

                (BindingContext as EditCardMethodViewModel).OnPageAppearedCommand.Execute(null);
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
