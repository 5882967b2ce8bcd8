/*
 * Code-behind for a page whose view model is built from the origin module, entity id and card
 * flag; each time the page appears it runs the view model's appear command, and any exception is
 * shown in an error dialog.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel.Wallet;

namespace JalneTo.View.Wallet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPaymentMethodView : ContentPage
    {
        public AddPaymentMethodView(FromModule fromModule, long entityId, bool isCardsShow = false)
        {
            InitializeComponent();

            BindingContext = new AddPaymentMethodViewModel(Navigation, fromModule, entityId, isCardsShow);
        }

        protected async override void OnAppearing()
        {
            try
            {
                // The base call sits inside the try, so its failures also reach the error dialog.
                base.OnAppearing();

                (BindingContext as AddPaymentMethodViewModel).OnPageAppearCommand.Execute(null);
            }
            catch (Exception ex)
            {
                // The exception's stack trace, not its message, is passed as the dialog's second
                // argument.
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
