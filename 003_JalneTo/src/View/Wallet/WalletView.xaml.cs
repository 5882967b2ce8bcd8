/*
 * A Xamarin.Forms page that binds a WalletViewModel and runs its OnPageAppearedCommand whenever a
 * current session exists and is not locked. This check happens once after construction and again
 * on every appearance. On each appearance the page binds a fresh view model. Tapping a banking or
 * card row clears the selection and passes the tapped item to the matching edit command. Errors
 * are shown in a dialog.
 */
using RestSharp.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel.Wallet;
using System.Threading.Tasks;
using SessionRepository;

namespace JalneTo.View.Wallet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalletView : ContentPage
    {
        public WalletView()
        {
            InitializeComponent();

            // This first model is replaced in OnAppearing, so it only serves the constructor's
            // session check below.
            BindingContext = new WalletViewModel(Navigation);

            // The session lookup runs on a background task, and the continuation reads its Result.
            // The appeared command is executed only for an existing, unlocked session.
            Task.Run(async () => await UserSessionRepository.GetCurrentSession()).ContinueWith(async (session) =>
            {
                if (session.Result != null && !session.Result.IsLocked())
                {
                    (BindingContext as WalletViewModel).OnPageAppearedCommand.Execute(null);
                }
            });
        }

        protected async override void OnAppearing()
        {
            try
            {

                var tmpModel = BindingContext as WalletViewModel;

                // Only IsCardsShow is copied from the previous model, so the cards-or-banking
                // choice survives the swap while all other state starts new.
                var newModel = new WalletViewModel(Navigation);

                if (tmpModel != null)
                    newModel.IsCardsShow = tmpModel.IsCardsShow;

                BindingContext = newModel;

                var session = await SessionRepository.UserSessionRepository.GetCurrentSession();

                // With no session or a locked one, the new model stays bound but base.OnAppearing,
                // the appeared command and the unsubscribe are all skipped.
                if (session != null && !session.IsLocked())
                {
                    base.OnAppearing();

                    (BindingContext as WalletViewModel).OnPageAppearedCommand.Execute(null);

                    MessagingCenter.Unsubscribe<string>(this, "ViewWallet");
                }
            }
            catch (Exception ex)
            {
                // Any exception from the swap or session lookup shows a generic message along with
                // the stack trace.
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Handles item tapped event of banking collection view
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private async void lstBankDetails_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tap with a null item does nothing. Otherwise the selection is cleared first so
                // the row does not stay highlighted.
                if (e.Item != null)
                {
                    (sender as ListView).SelectedItem = null;
                    (BindingContext as WalletViewModel).EditBankingPaymentMethodCommand.Execute(e.Item);
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Handles item tapped event of Card collection view
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private async void lstCards_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {               
                // Same flow as the banking handler, but it calls the card edit command.
                if (e.Item != null)
                {
                    (sender as ListView).SelectedItem = null;
                    (BindingContext as WalletViewModel).EditCardPaymentMethodCommand.Execute(e.Item);
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
