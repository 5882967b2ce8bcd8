/*
 * Backs a page where the user chooses between paying now and scheduling a payment for a picked
 * date, then moves on to a confirmation page. The constructor copies in the cart, payment method
 * and confirm-cart response, defaults to pay-now with tomorrow as the selected date, and wires
 * each view command to a private handler. The pay-now and schedule handlers flip IsPayNow and
 * relabel the shared proceed button, while the calendar handlers only change visibility and
 * validity flags. Proceed then reads IsPayNow, SelectedDate and the stored cart to build a
 * SchedulePaymentCommand, which it hands to ConfirmPaymentView.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Logic.Commands.Payment;
using JalneTo.Logic.Models.Payment;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Payment
{
    public class SchedulePaymentViewModel : BaseViewModel
    {
        #region Private Members
        private INavigation _navigation = null;
        private double _totalAmount = 0;
        private bool _isBusy = false;
        /// <summary>
        /// Set to the moment of construction and only exposed through StartDate; nothing here
        /// compares SelectedDate against it.
        /// </summary>
        private DateTime _startDate;
        /// <summary>
        /// Defaults to one day after construction and is the only date Proceed sends, so it goes
        /// out in pay-now mode as well.
        /// </summary>
        private DateTime _selectedDate;
        private UcRoundedButtonViewModel _ucRoundedProceedToButton = null;
        /// <summary>
        /// Starts true; DateChosen sets it to false and nothing here sets it back.
        /// </summary>
        private bool _isValid = true;
        private bool _isPayNow = false;
        private PaymentMethodBaseModel _paymentMethod = null;
        private CheckoutCartCommand _checkoutCart = null;
        private ConfirmCartResponseModel _confirmCartResponse = null;
        private bool _isCalendarVisible = false;
        #endregion

        #region Public Properties

        /// <summary>
        /// One-shot flag: the constructor sets it to true and OnPageAppeared clears it, so only the
        /// first appearance relabels the button.
        /// </summary>
        public Boolean IsOnAppeared { get; set; }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }

        public bool IsPayNow
        {
            get { return _isPayNow; }
            set { SetValue(ref _isPayNow, value); }
        }

        public bool IsCalendarVisible
        {
            get { return _isCalendarVisible; }
            set { SetValue(ref _isCalendarVisible, value); }
        }

        public double TotalAmount
        {
            get { return _totalAmount; }
            set { SetValue(ref _totalAmount, value); }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set { SetValue(ref _isValid, value); }
        }

        public DateTime StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                SetValue(ref _startDate, value);
            }
        }

        public DateTime SelectedDate
        {
            get
            {
                return _selectedDate;
            }
            set
            {
                SetValue(ref _selectedDate, value);
            }
        }

        public PaymentMethodBaseModel PaymentMethod
        {
            get { return _paymentMethod; }
            set { SetValue(ref _paymentMethod, value); }
        }

        public CheckoutCartCommand CheckoutCart
        {
            get { return _checkoutCart; }
            set { SetValue(ref _checkoutCart, value); }
        }

        public ConfirmCartResponseModel ConfirmCartResponse
        {
            get { return _confirmCartResponse; }
            set { SetValue(ref _confirmCartResponse, value); }
        }

        /// <summary>
        /// Creates the button view model once, but every read replaces ButtonCommand and recomputes
        /// ButtonText and IsButtonEnabled, so a label written straight onto the instance holds only
        /// until the next get.
        /// </summary>
        public UcRoundedButtonViewModel UcRoundedProceedToButton
        {
            get
            {
                if (_ucRoundedProceedToButton == null)
                {
                    _ucRoundedProceedToButton = new UcRoundedButtonViewModel();
                }

                // A new Command is built on each read, and each one routes to Proceed.
                _ucRoundedProceedToButton.ButtonCommand = new Command(async (obj) => await Proceed());
                if (IsPayNow)
                    _ucRoundedProceedToButton.ButtonText = Strings.ButtonTitleProceedToSubmitPaymentCaps;
                else
                    _ucRoundedProceedToButton.ButtonText = Strings.ButtonTitleProceedToSchedulePaymentCaps;
                // IsButtonEnabled mirrors IsBusy, so the button is disabled while busy; Proceed in
                // turn does nothing while IsBusy is true.
                _ucRoundedProceedToButton.IsButtonEnabled = IsBusy;
                return _ucRoundedProceedToButton;
            }
            set
            {
                SetValue(ref _ucRoundedProceedToButton, value);
            }
        }

        public ICommand OnPageAppearedCommand { get; private set; }

        public ICommand ConfigurePayNowSettingCommand { get; private set; }

        public ICommand ConfigureScheduleOnSettingCommand { get; private set; }

        public ICommand DateChosenCommand { get; private set; }

        public ICommand ShowCalendarCommand { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// checkoutCart is dereferenced at once, so it must not be null; navigation, paymentMethod
        /// and confirmCartResponse are stored unchecked and first used in Proceed. For example,
        /// constructed at 10:00 on the 5th gives StartDate the 5th at 10:00 and SelectedDate the
        /// 6th at 10:00.
        /// </summary>
        public SchedulePaymentViewModel(INavigation navigation, PaymentMethodBaseModel paymentMethod, CheckoutCartCommand checkoutCart, ConfirmCartResponseModel confirmCartResponse)
        {
            _navigation = navigation;
            // Displays checkoutCart.Amount rather than TotalAmount; Proceed copies both fields
            // separately.
            TotalAmount = checkoutCart.Amount;
            StartDate = DateTime.Now;
            SelectedDate = DateTime.Now.AddDays(1);
            IsPayNow = true;
            PaymentMethod = paymentMethod;
            CheckoutCart = checkoutCart;
            ConfirmCartResponse = confirmCartResponse;

            OnPageAppearedCommand = new Command(async (obj) => await OnPageAppeared());

            ConfigurePayNowSettingCommand = new Command(async (obj) => await OnConfigurePayNowSetting());

            ConfigureScheduleOnSettingCommand = new Command(async (obj) => await OnConfigureScheduleOnSetting());

            ShowCalendarCommand = new Command(ShowCalendar);

            DateChosenCommand = new Command(DateChosen);

            // Set last so the first page-appeared event refreshes the button label.
            IsOnAppeared = true;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Relabels the button on the first appearance only; any exception is shown in an error
        /// dialog with its stack trace.
        /// </summary>
        private async Task OnPageAppeared()
        {
            try
            {
                if (IsOnAppeared)
                {
                    IsOnAppeared = false;
                    if (IsPayNow)
                        UcRoundedProceedToButton.ButtonText = Strings.ButtonTitleProceedToSubmitPaymentCaps;
                    else
                        UcRoundedProceedToButton.ButtonText = Strings.ButtonTitleProceedToSchedulePaymentCaps;
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        void ShowAPIIndicator()
        {
            IsBusy = true;
        }

        void HideAPIIndicator()
        {
            IsBusy = false;
        }

        /// <summary>
        /// Pay-now also hides the calendar, while the schedule handler leaves it as it is. Neither
        /// handler awaits anything, so both finish synchronously.
        /// </summary>
        private async Task OnConfigurePayNowSetting()
        {
            IsPayNow = true;
            UcRoundedProceedToButton.ButtonText = Strings.ButtonTitleProceedToSubmitPaymentCaps;
            IsCalendarVisible = false;
        }

        /// <summary>
        /// SelectedDate is kept, so switching modes back and forth does not reset the chosen date.
        /// </summary>
        private async Task OnConfigureScheduleOnSetting()
        {
            IsPayNow = false;
            UcRoundedProceedToButton.ButtonText = Strings.ButtonTitleProceedToSchedulePaymentCaps;
        }

        /// <summary>
        /// Does nothing while IsBusy is true. In schedule mode it asks for confirmation, and Cancel
        /// makes DisplayAlert return false, which aborts. In pay-now mode userResult stays true and
        /// no alert is shown. It then copies six cart fields into a new SchedulePaymentCommand and
        /// adds the mode and date.
        /// </summary>
        private async Task Proceed()
        {
            bool userResult = true;
            try
            {
                if (!IsBusy)
                {
                    if (!IsPayNow)
                    {
                        userResult = await Application.Current.MainPage.DisplayAlert(Strings.PopUpHeaderSchedulePaymentAlertTitle, Strings.SchedulePaymentAlertOnSchedule, Strings.DialogButtonTextOk, Strings.DialogButtonTextCancel);
                    }
                    if (!userResult)
                    {
                        return;
                    }
                    SchedulePaymentCommand schedulePayment = new SchedulePaymentCommand();
                    schedulePayment.AccountNumber = CheckoutCart.AccountNumber;
                    schedulePayment.Amount = CheckoutCart.Amount;
                    schedulePayment.ConfId = CheckoutCart.ConfId;
                    schedulePayment.EntityId = CheckoutCart.EntityId;
                    schedulePayment.TotalAmount = CheckoutCart.TotalAmount;
                    schedulePayment.WalletId = CheckoutCart.WalletId;
                    schedulePayment.IsPayNow = IsPayNow;
                    // ToUniversalTime treats Local and Unspecified kinds as local time. For
                    // example, the 6th at 10:00 at UTC+2 becomes the 6th at 08:00 UTC.
                    schedulePayment.OrderDate = SelectedDate.ToUniversalTime();
                    // The confirmation view gets both the original cart and the built command,
                    // plus the payment method and confirm-cart response.
                    await _navigation.PushAsync(new View.Payment.ConfirmPaymentView(PaymentMethod, CheckoutCart, ConfirmCartResponse, schedulePayment));
                }
            }
            catch (Exception ex)
            {
                // Clears IsBusy so that Proceed's guard does not block a retry after a failure.
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Ignores obj and does not read SelectedDate; it only marks IsValid false and closes the
        /// calendar.
        /// </summary>
        private async void DateChosen(object obj)
        {
            try
            {
                IsValid = false;
                IsCalendarVisible = false;

            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Toggles visibility, so repeated taps open and close the calendar.
        /// </summary>
        private async void ShowCalendar()
        {
            try
            {
                IsCalendarVisible = !IsCalendarVisible;
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
        #endregion
    }
}
