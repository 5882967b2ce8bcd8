/*
 * Drives a page that moves an existing autopay to a new run date, and offers a link to edit the
 * whole autopay instead. The request travels in the RescheduleAutopayCommand passed to the
 * constructor, and submission needs its NewDate to be set. Submitting validates that date, sends
 * the request, shows any server message and pops the page. The link loads the autopay by id,
 * copies it into a save command and opens the payment-method page for editing. IsBusy is set
 * around each API call and blocks a second submission while one is running.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Logic.Models.Autopay;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.Autopay;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Autopay
{
    public class RescheduleAutopayViewModel : BaseViewModel
    {

        #region Members

        private DateTime _startDate;
        private INavigation _navigation = null;
        private RescheduleAutopayCommand _rescheduleAutopayCommand = null;
        private UcLinkButtonViewModel _ucLinkButtonClickHere = null;
        /// <summary>
        /// True while an API call is running; RescheduleAutopay ignores submissions while it is
        /// set, and the link button reads it each time it is fetched.
        /// </summary>
        private bool _isBusy = false;
        /// <summary>
        /// Starts true; DateChosen sets it false when a date is picked.
        /// </summary>
        private bool _isValid = true;
        private readonly AutopayCommandInvoker _autopayCommandInvoker = null;
        private bool _isCalendarVisible = false;
        #endregion

        #region Commands
        public ICommand SubmitButtonCommand { get; private set; }
        public ICommand DateChosenCommand { get; private set; }
        public ICommand ShowCalendarCommand { get; private set; }
        public ICommand CancelRescheduleCommand { get; private set; }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or Sets the API Call Status
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }

        /// <summary>
        /// Used to check for the next date if smaller than current date
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            set { SetValue(ref _isValid, value); }
        }
        public DateTime StartDate
        {
            get { return _startDate; }
            set { SetValue(ref _startDate, value); }
        }
        public bool IsCalendarVisible
        {
            get { return _isCalendarVisible; }
            set { SetValue(ref _isCalendarVisible, value); }
        }

        public RescheduleAutopayCommand RescheduleAutopayCommand
        {
            get { return _rescheduleAutopayCommand; }
            set { SetValue(ref _rescheduleAutopayCommand, value); }
        }
        /// <summary>
        /// Each read reuses one instance but reassigns its command, text and enabled flag, so the
        /// button reflects IsBusy as it is at the time of that read.
        /// </summary>
        public UcLinkButtonViewModel UcLinkButtonClickHere
        {
            get
            {
                if (_ucLinkButtonClickHere == null)
                {
                    _ucLinkButtonClickHere = new UcLinkButtonViewModel();
                }
                _ucLinkButtonClickHere.LinkButtonCommand = new Command(async (obj) => await ModifyAutoPay());
                _ucLinkButtonClickHere.LinkButtonText = Resources.Strings.LinkButtonClickHere;
                // The link is disabled while a call is in progress and enabled while idle, because
                // the link shows IsLinkButtonEnabled inverted.
                _ucLinkButtonClickHere.IsLinkButtonEnabled = IsBusy;
                return _ucLinkButtonClickHere;
            }
            set
            {
                SetValue(ref _ucLinkButtonClickHere, value);
            }
        }
        #endregion


        #region Constructor

        /// <summary>
        /// Customized constructor which accepts a navigation and RescheduleAutopayCommand as a param
        /// </summary>
        /// <param name="navigation">Navigation used to move between pages</param>
        /// <param name="rescheduleAutopayCommand">Command which will be sent to the RescheduleAutopay API</param>
        public RescheduleAutopayViewModel(INavigation navigation, RescheduleAutopayCommand rescheduleAutopayCommand)
        {
            _navigation = navigation;
            _autopayCommandInvoker = new AutopayCommandInvoker();
            RescheduleAutopayCommand = rescheduleAutopayCommand;
            // The picker opens on the current date and time; ValidateFields checks
            // RescheduleAutopayCommand.NewDate, not this property.
            StartDate = DateTime.Now;

            ShowCalendarCommand = new Command(ShowCalendar);
            // The async lambdas let a Command run the Task-returning methods; each method catches
            // its own exceptions and shows them in a dialog.
            SubmitButtonCommand = new Command(async (obj) => await RescheduleAutopay());
            DateChosenCommand = new Command(DateChosen);
            CancelRescheduleCommand = new Command(async (obj) => await CancelReschedule());
        }

        #endregion
        #region Private
        /// <summary>
        /// Reschedule Autopay and show message
        /// </summary>
        private async Task RescheduleAutopay()
        {
            try
            {
                // A second tap while a request is still running falls through and does nothing, so
                // the reschedule is not sent twice.
                if (!IsBusy)
                {
                    // The indicator goes on before validation, which is why the early return below
                    // has to turn it off again.
                    ShowAPIIndicator();
                    if (!await ValidateFields())
                    {
                        HideAPIIndicator();
                        return;
                    }
                    RescheduleAutopayResponseModel response = await new MobileApiRequestExecuter().RescheduleAutopay(RescheduleAutopayCommand);

                    // Hidden before any dialog, so the page is not left busy while the user reads
                    // the message.
                    HideAPIIndicator();

                    // A null response leaves the user on this page with no message; only a
                    // non-null response closes the page, whether or not it carries a message.
                    if (response != null)
                    {
                        var result = response;
                        if (!string.IsNullOrWhiteSpace(result.Message))
                        {
                            await Dialog.ShowInformationDialog(result.Message);
                        }
                        await _navigation.PopAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                // Resets IsBusy so the page and the link can be used again after a failure.
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
        /// <summary>
        /// Validate field before
        /// </summary>
        private async Task<bool> ValidateFields()
        {
            // An unset DateTime equals DateTime.MinValue, so this value means no new run date was
            // chosen.
            if (RescheduleAutopayCommand == null ||
                RescheduleAutopayCommand.NewDate == DateTime.MinValue)
            {
                // The required-field format string is filled in with the new-run-date label.
                await Dialog.ShowInformationDialog(string.Format(Strings.REQUIRD_FEILD_EXPERESSION, Strings.LabelTextNewRunDate));
                return false;
            }
            return true;
        }
        /// <summary>
        /// Modify Payment on Click Here
        /// </summary>
        private async Task ModifyAutoPay()
        {
            try
            {
                ShowAPIIndicator();
                GetAutopayByIdCommand getAutopayByIdCommand = new GetAutopayByIdCommand();
                // The id comes from the reschedule request, so this loads the same autopay the
                // page is rescheduling.
                getAutopayByIdCommand.AutopayId = RescheduleAutopayCommand.AutopayId;
                GetAutoPayResponseModel commandResult = await new MobileApiRequestExecuter().GetAutopayById(getAutopayByIdCommand);

                HideAPIIndicator();
                if (commandResult != null)
                {
                    var getAutopayResponse = commandResult;
                    if (getAutopayResponse != null)
                    {
                        SaveAutopayCommand saveAutopayCommand = new SaveAutopayCommand();
                        saveAutopayCommand.AutopayId = getAutopayResponse.AutopayId;
                        saveAutopayCommand.DayOfMonth = getAutopayResponse.DayOfMonth;
                        saveAutopayCommand.DaysBeforeDueDate = getAutopayResponse.DaysBeforeDueDate;
                        saveAutopayCommand.Email = getAutopayResponse.Email;
                        saveAutopayCommand.Email2 = getAutopayResponse.Email2;
                        // Amounts are stored on the save command as text, converted with
                        // Convert.ToString.
                        saveAutopayCommand.MaxPayAmount = Convert.ToString(getAutopayResponse.MaxPayAmount);
                        saveAutopayCommand.NotifyDisable = getAutopayResponse.NotifyDisable;
                        saveAutopayCommand.NotifyEnable = getAutopayResponse.NotifyEnable;
                        saveAutopayCommand.NotifyPayment = getAutopayResponse.NotifyPayment;
                        saveAutopayCommand.NotifyPaymentError = getAutopayResponse.NotifyPaymentError;
                        saveAutopayCommand.NotifySchedule = getAutopayResponse.NotifySchedule;
                        saveAutopayCommand.PayAmount = Convert.ToString(getAutopayResponse.PayAmount);
                        // A missing wallet becomes id 0 rather than null; for example, an autopay
                        // with no secondary wallet sends SecondaryWalletId 0.
                        saveAutopayCommand.PrimaryWalletId = getAutopayResponse.PrimaryWallet != null ? getAutopayResponse.PrimaryWallet.WalletId : 0;
                        saveAutopayCommand.RunPeriod = getAutopayResponse.RunPeriod;
                        saveAutopayCommand.SecondaryWalletId = getAutopayResponse.SecondaryWallet != null ? getAutopayResponse.SecondaryWallet.WalletId : 0;
                        // These four values come from the reschedule request rather than from the
                        // fetched autopay.
                        saveAutopayCommand.IsEntityDueUponReceipt = RescheduleAutopayCommand.IsEntityDueUponReceipt;
                        saveAutopayCommand.AccountNumber = RescheduleAutopayCommand.AccountNumber;
                        saveAutopayCommand.ConfId = RescheduleAutopayCommand.ConfId;
                        saveAutopayCommand.EntityId = RescheduleAutopayCommand.EntityId;
                        saveAutopayCommand.EndAutoPayDate = getAutopayResponse.End_Date;
                        // Opens the edit flow at the payment-method step with the prefilled
                        // command.
                        await _navigation.PushAsync(new AddAutopayPaymentMethodsView(saveAutopayCommand, false));
                    }
                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
        /// <summary>
        /// Check data
        /// </summary>
        /// <param name="obj"></param>
        private async void DateChosen(object obj)
        {
            try
            {
                // The argument is ignored; picking a date hides the calendar and clears IsValid.
                IsValid = false;
                IsCalendarVisible = false;
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Show or hide the calendar
        /// </summary>
        private async void ShowCalendar()
        {
            try
            {
                // Toggles, so the same command both opens and closes the calendar.
                IsCalendarVisible = !IsCalendarVisible;
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Cancels the Reschedule and goes back to the previous page
        /// </summary>
        private async Task CancelReschedule()
        {
            try
            {
                // Leaves the page without sending anything; RescheduleAutopayCommand is left
                // unchanged.
                await _navigation.PopAsync();
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
        /// <summary>
        /// Shows API Call Indicator
        /// </summary>
        private void ShowAPIIndicator()
        {
            IsBusy = true;
        }
        /// <summary>
        /// Hides API Call Indicator
        /// </summary>
        private void HideAPIIndicator()
        {
            IsBusy = false;
        }

        #endregion


    }
}
