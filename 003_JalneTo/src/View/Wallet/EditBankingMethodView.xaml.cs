/*
 * Page for editing a wallet's banking method, whose view model gets the page's navigation and
 * wallet id and reruns its page-appeared command on each appearance, with any exception shown in
 * an error dialog.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.ViewModel.Wallet;
using JalneTo.Utility;
using JalneTo.Resources;

namespace JalneTo.View.Wallet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditBankingMethodView : ContentPage
    {
        public EditBankingMethodView(long walletId)
        {
            InitializeComponent();
            this.BindingContext = new EditBankingMethodViewModel(this.Navigation, walletId);
        }

        /// <summary>
        /// Exceptions from the base call or the command are caught and shown with their stack trace
        /// instead of propagating.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                (this.BindingContext as EditBankingMethodViewModel).OnPageAppearedCommand.Execute(null);
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
