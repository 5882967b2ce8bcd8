/*
 * Shows one transaction passed in as a HistoryModel. When the page appears, it sets the model's
 * success or failed flag from its TransStatus text and marks IsAPISuccessful, with IsBusy toggled
 * around that work. Nothing is fetched, and any exception ends in an error dialog after busy is
 * cleared.
 */
using SessionRepository;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Logic.Models.History;
using JalneTo.Resources;
using JalneTo.Utility;

namespace JalneTo.ViewModel.History
{
    public class TransactionSummaryViewModel : BaseViewModel
    {
        private INavigation _navigation = null;

        private HistoryModel _historyModel = null;

        private bool _isBusy = false;

        private bool _isAPISuccessful = false;

        public TransactionSummaryViewModel(INavigation navigation, HistoryModel historyModel)
        {
            _navigation = navigation;

            HistoryModel = historyModel;

            OnPageAppearedCommand = new Command(async (obj) => await OnPageAppeared());
        }

        #region ICommand
        public ICommand OnPageAppearedCommand { get; private set; }
        #endregion

        #region Bindable Object        
        public HistoryModel HistoryModel
        {
            get { return _historyModel; }
            set { SetValue(ref _historyModel, value, nameof(HistoryModel)); }
        }
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value, nameof(IsBusy)); }
        }
        public bool IsAPISuccessful
        {
            get { return _isAPISuccessful; }
            set { SetValue(ref _isAPISuccessful, value, nameof(IsAPISuccessful)); }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// On page appeared
        /// </summary>
        private async Task OnPageAppeared()
        {
            try
            {
                // Show and hide run back to back with no await in between, since GetInvoiceDetails
                // is synchronous.
                ShowAPIIndicator();

                GetInvoiceDetails();

                HideAPIIndicator();
            }
            catch (Exception ex)
            {
                // A null HistoryModel or TransStatus throws inside GetInvoiceDetails and lands
                // here.
                HideAPIIndicator();

                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Get invoice details
        /// </summary>
        private void GetInvoiceDetails()
        {
            // TransStatus is matched by its exact ToString text, so only "SUCCESS" or "FAILED"
            // sets a flag and any other value sets neither. Flags are only ever set to true here,
            // never cleared.
            if (HistoryModel.TransStatus.ToString() == "SUCCESS")
            {
                HistoryModel.BoolSuccess = true;
            }
            else if (HistoryModel.TransStatus.ToString() == "FAILED")
            {
                HistoryModel.BoolFailed = true;
            }

            // Set regardless of the status, once the comparison finishes without throwing.
            IsAPISuccessful = true;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Show API indicator
        /// </summary>
        private void ShowAPIIndicator()
        {
            IsBusy = true;
        }

        /// <summary>
        /// Hide API indicator
        /// </summary>
        private void HideAPIIndicator()
        {
            IsBusy = false;
        }
        #endregion
    }
}
