/*
 * Backs the summary page shown after a scheduled payment, exposing the response model for display
 * and a command that leaves the payment flow. The constructor stores the navigation and response,
 * and CancelCommand pops the whole stack back to the root page, reporting any failure in an error
 * dialog. IsBusy and IsTransactionSuccess are bindable flags that keep their default false unless
 * set from outside.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Logic.Models.Payment;
using JalneTo.Resources;
using JalneTo.Utility;

namespace JalneTo.ViewModel.Payment
{
    public class ScheduleSummaryViewModel : BaseViewModel
    {
        #region Private Members
        INavigation _navigation = null;
        bool _isBusy = false;
        SchedulePaymentResponseModel _schedulePaymentResponse = null;
        private bool _isTransactionSuccess = false;
        #endregion

        #region Public Properties

        public ICommand CancelCommand { get; private set; }

        public SchedulePaymentResponseModel SchedulePaymentResponse
        {
            get { return _schedulePaymentResponse; }
            set { SetValue(ref _schedulePaymentResponse, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }

        public bool IsTransactionSuccess
        {
            get { return _isTransactionSuccess; }
            set { SetValue(ref _isTransactionSuccess, value); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The response is stored as given, with no null check.
        /// </summary>
        public ScheduleSummaryViewModel(INavigation navigation, SchedulePaymentResponseModel schedulePaymentResponse)
        {
            _navigation = navigation;
            SchedulePaymentResponse = schedulePaymentResponse;
            CancelCommand = new Command(async (obj) => await Close());
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// PopToRootAsync discards every page above the root, so the schedule and confirmation
        /// pages are all removed at once.
        /// </summary>
        private async Task Close()
        {
            try
            {
                await _navigation.PopToRootAsync();
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// These helpers only set IsBusy; they change no other state.
        /// </summary>
        void ShowAPIIndicator()
        {
            IsBusy = true;
        }

        void HideAPIIndicator()
        {
            IsBusy = false;
        }
        #endregion
    }
}
