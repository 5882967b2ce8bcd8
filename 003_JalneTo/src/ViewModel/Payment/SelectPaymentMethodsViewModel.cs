/*
 * Drives the screen where a user picks how to pay a confirmed cart: a saved card or bank account
 * from the wallet list, or a new Apple Pay or Google Pay wallet. On first appearance it reloads
 * the account's pay methods through WalletRepository and merges cards and banks into one bindable
 * list. The selected index, or a wallet built from an Apple Pay or Google Pay token, feeds the
 * shared ConfirmCartCommand's WalletId. The Next button validates the selection and amount, posts
 * the cart through MobileApiRequestExecuter.ConfirmCart, and pushes ConfirmPaymentView, adding a
 * SchedulePaymentCommand when scheduling is on. IsOnAppeared is set before pushing the add or edit
 * pages, which makes the list reload when the user comes back.
 */
namespace JalneTo.ViewModel.Payment
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Microsoft.AppCenter.Crashes;
    using Xamarin.Forms;
    using JalneTo.Api;
    using JalneTo.Contracts;
    using JalneTo.Logic.Commands.Payment;
    using JalneTo.Logic.Models.Accounts;
    using JalneTo.Logic.Models.Payment;
    using JalneTo.Logic.Models.Wallet;
    using JalneTo.Logic.Repository;
    using JalneTo.Resources;
    using JalneTo.Service.Models.Wallet;
    using JalneTo.Utility;
    using JalneTo.View.Payment;
    using JalneTo.View.Wallet;
    using JalneTo.ViewModel.UserControls;
    using JalneTo.ViewModel.Wallet;
    using JalneTo.Service.Models.Payment;

    /// <summary>
    /// Binding context for the payment method page; every bindable property raises change
    /// notification through BaseViewModel.SetValue.
    /// </summary>
    public class SelectPaymentMethodsViewModel : BaseViewModel
    {
        #region Data Members

        bool _IsWalletSelected;
        bool _isMaxWarningMessageShow;
        string _maxWarningMessage;
        /// <summary>
        /// Off by default, so Next goes straight to an immediate payment unless the view turns
        /// scheduling on.
        /// </summary>
        bool _SchedulePayment = false;
        /// <summary>
        /// Chosen method handed to ConfirmPaymentView; filled either from the list on Next or by
        /// the Apple Pay and Google Pay token handlers, which do not touch the list index.
        /// </summary>
        private PaymentMethodBaseModel selectedPaymentMethod = null;
        private INavigation _navigation = null;
        private PaymentMethodsModel _userPaymentMethods = null;
        private ObservableCollection<PaymentMethodBaseModel> _paymentMethodList = null;
        private UcWhiteRoundedButtonViewModel _whiteRoundedButton = null;
        private UcRoundedButtonViewModel _ucRoundedButton = null;
        /// <summary>
        /// -1 means nothing is selected in PaymentMethodList; any value of 0 or more is used
        /// directly as an index into that list.
        /// </summary>
        private int _selectedPaymentMethodIndex = -1;
        private bool _isBusy = false;
        private bool _isPaidAmountEnable = false;
        /// <summary>
        /// Each instance gets its own repository; GetUserPaymentMethods reloads through it and then
        /// reads the cached result back from it.
        /// </summary>
        private WalletRepository _walletRepository = null;
        private PaymentCommandInvoker _paymentInvoker = null;
        /// <summary>
        /// Shared request object; this view model writes WalletId into it and copies its account,
        /// entity and amount fields into the checkout and schedule commands.
        /// </summary>
        private ConfirmCartCommand _confirmCartCommand = null;
        #endregion

        /// <summary>
        /// The caller must pass a non-null ConfirmCartCommand, because the constructor reads its
        /// FeeDisclosure right away.
        /// </summary>
        public SelectPaymentMethodsViewModel(INavigation navigation, ConfirmCartCommand confirmCartCommand)
        {
            _navigation = navigation;
            _walletRepository = new WalletRepository();
            _paymentInvoker = new PaymentCommandInvoker();
            ConfirmCartCommand = confirmCartCommand;
            EnablePaidAmountCommand = new Command(EnablePaidAmount);
            // The view runs this command on each appearance; OnPageAppeared decides from
            // IsOnAppeared whether anything is reloaded.
            OnPageAppearedCommand = new Command(async (obj) => await OnPageAppeared());
            CancelCommand = new Command(async (obj) => await Cancel());
            EditPayMethodCommand = new Command(async (obj) => await EditPayMethod());
            ApplePaylCommand = new Command(async (obj) => await ApplePayButton_Clicked());
            GooglePaylCommand = new Command(async (obj) => await GooglePayButton_Clicked());
            // Starts true so the first appearance loads the pay methods.
            IsOnAppeared = true;

            // Captured once at construction; later changes to FeeDisclosure are not reflected.
            IsFeeDisclosureVisible = ConfirmCartCommand.FeeDisclosure != null;

            // The limit warning is prepared only for a Lanbevik fee with a positive limit; a limit
            // of 0 leaves MaxWarningMessage null.
            if (IsFeeDisclosureVisible && ConfirmCartCommand.FeeDisclosure.IsLanbevikFee && ConfirmCartCommand.FeeDisclosure.TransactionLimit > 0)
            {
                // Kept hidden here; the SelectedPaymentMethodIndex setter shows it only once a
                // card is picked.
                this.IsMaxWarningMessageShow = false;
                // "C" formats with the current culture's currency, e.g. a limit of 500 gives
                // "$500.00" under en-US.
                this.MaxWarningMessage = string.Format(Strings.LabelTextFullAmountWarningMessage, ConfirmCartCommand.FeeDisclosure.TransactionLimit.ToString("C"));
            }
        }

        #region Commands

        /// <summary>
        /// <value> Property to get/set ICommand object value</value> 
        /// </summary>
        public ICommand EnablePaidAmountCommand { get; private set; }
        /// <summary>
        /// <value> Property to get/set ICommand object value</value> 
        /// </summary>
        public ICommand OnPageAppearedCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// <value> Property to get/set ICommand object value</value> 
        /// </summary>
        public ICommand CancelCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// <value> Property to get/set ICommand object value</value> 
        /// </summary>
        public ICommand EditPayMethodCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// <value> Property to get/set ICommand object value</value> 
        /// </summary>
        public ICommand ApplePaylCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// <value> Property to get/set ICommand object value</value> 
        /// </summary>
        public ICommand GooglePaylCommand
        {
            get;
            private set;
        }
        #endregion

        #region Properties
        /// <summary>
        /// <value>Property to get/set Rounded button with white background</value>
        /// </summary>
        public UcWhiteRoundedButtonViewModel UcWhiteRoundedButton
        {
            // Each read reassigns a new Command and resets the text and flags on the cached button
            // model, so a value set through the setter is overwritten on the next read.
            get
            {
                if (_whiteRoundedButton == null)
                {
                    _whiteRoundedButton = new UcWhiteRoundedButtonViewModel();
                }
                // Opens the add-method page; AddNewPaymentMethod flags the list for reload on
                // return.
                _whiteRoundedButton.ButtonCommand = new Command(async (obj) => await AddNewPaymentMethod());
                _whiteRoundedButton.ButtonText = Strings.ButtonAddNewMethodTitle;
                _whiteRoundedButton.IsButtonEnabled = true;
                _whiteRoundedButton.IsAddButtonVisible = true;
                return _whiteRoundedButton;
            }
            set
            {
                SetValue(ref _whiteRoundedButton, value);
            }
        }

        /// <summary>
        /// <value>Property to get/set Rounded button view model </value>
        /// </summary>
        public UcRoundedButtonViewModel UcRoundedButton
        {
            // As with the white button, each read rebuilds the command and refreshes the flags on
            // the cached model.
            get
            {
                if (_ucRoundedButton == null)
                {
                    _ucRoundedButton = new UcRoundedButtonViewModel();
                }
                _ucRoundedButton.ButtonCommand = new Command(async (obj) => await OnNextButtonClicked());
                _ucRoundedButton.ButtonText = Strings.ButtonNextTitleCaps;
                _ucRoundedButton.IsNextButtonVisible = true;
                // Takes whatever IsBusy is at the moment of the read; later changes to IsBusy do
                // not update it.
                _ucRoundedButton.IsButtonEnabled = IsBusy;
                return _ucRoundedButton;
            }
            set
            {
                SetValue(ref _ucRoundedButton, value);
            }
        }

        /// <summary>
        /// <value>Property to get/set the user payment methods list </value>
        /// </summary>
        public ObservableCollection<PaymentMethodBaseModel> PaymentMethodList
        {
            get
            {
                return _paymentMethodList;
            }
            set
            {
                SetValue(ref _paymentMethodList, value);
            }
        }

        /// <summary>
        /// <value>Property to get/set selected payment method </value>
        /// </summary>
        public int SelectedPaymentMethodIndex
        {
            get
            {
                return _selectedPaymentMethodIndex;
            }
            // Decides whether the transaction limit warning shows, then stores the index; the
            // warning is on only for a card under a Lanbevik fee with a positive limit.
            set
            {
                if (value >= 0)
                {
                    // Any value of 0 or more must be a valid index into a loaded
                    // PaymentMethodList; an out-of-range value throws.
                    PaymentMethodBaseModel obj = PaymentMethodList[value];
                    if (obj.IsCard && this.IsFeeDisclosureVisible && ConfirmCartCommand.FeeDisclosure.IsLanbevikFee && ConfirmCartCommand.FeeDisclosure.TransactionLimit > 0)
                    {
                        this.IsMaxWarningMessageShow = true;
                    }
                    else
                    {
                        this.IsMaxWarningMessageShow = false;
                    }
                }
                else
                {
                    this.IsMaxWarningMessageShow = false;
                }
                // Stored after the warning flag, so both are up to date when IsWalletSelected is
                // recomputed.
                SetValue(ref _selectedPaymentMethodIndex, value);
                // Follows the index: true for any selection, false for -1. E.g. setting 2 gives
                // true, setting -1 gives false.
                IsWalletSelected = _selectedPaymentMethodIndex >= 0;
            }
        }

        /// <summary>
        /// Derived flag the view binds to; it is only written from the SelectedPaymentMethodIndex
        /// setter.
        /// </summary>
        public bool IsWalletSelected
        {
            get
            {
                return _IsWalletSelected;
            }
            set
            {
                SetValue(ref _IsWalletSelected, value);
            }
        }

        /// <summary>
        /// <value>Property to get/set the user payment methods </value>
        /// </summary>
        public PaymentMethodsModel UserPaymentMethods
        {
            get
            {
                return _userPaymentMethods;
            }
            set
            {
                SetValue(ref _userPaymentMethods, value);
            }
        }

        /// <summary>
        /// <value>Property to get/set the whether page is busy or not </value>
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                SetValue(ref _isBusy, value);
            }
        }

        /// <summary>
        /// <value>Property to get/set whether the paid amount is enabled </value>
        /// </summary>
        public bool IsPaidAmountEnable
        {
            get
            {
                return _isPaidAmountEnable;
            }
            set
            {
                SetValue(ref _isPaidAmountEnable, value);
            }
        }

        /// <summary>
        /// <value> Property to track whether onAppearning function is called or Not</value>
        /// </summary>
        public bool IsOnAppeared { get; set; }

        /// <summary>
        /// <value> Property to get/set Confirm Cart Command</value>
        /// </summary>
        public ConfirmCartCommand ConfirmCartCommand
        {
            get
            {
                return _confirmCartCommand;
            }
            set
            {
                SetValue(ref _confirmCartCommand, value);
            }
        }

        /// <summary>
        /// <value>Property to get/set Is Fee Disclosure Visible </value>
        /// </summary>
        public bool IsFeeDisclosureVisible { get; set; }

        /// <summary>
        /// <value>Property to get/set Is Max Warning Message Show </value>
        /// </summary>
        public bool IsMaxWarningMessageShow
        {
            get
            {
                return _isMaxWarningMessageShow;
            }
            set
            {
                SetValue(ref _isMaxWarningMessageShow, value);
            }
        }

        /// <summary>
        /// <value>Property to get/set Max Warning Message </value>
        /// </summary>
        public string MaxWarningMessage
        {
            get
            {
                return _maxWarningMessage;
            }
            set
            {
                SetValue(ref _maxWarningMessage, value);
            }
        }

        /// <summary>
        /// <value>Property to get/set if Apple Pay button should be shown</value>
        /// </summary>
        public bool ShowapplePay
        {
            get
            {
                // Compared against the Xamarin.Forms platform name, so it is true only on iOS.
                return Device.RuntimePlatform == "iOS";
            }
        }

        /// <summary>
        /// <value>Property to get/set if Googe Pay button should be shown</value>
        /// </summary>
        public bool ShowGPay
        {
            get
            {
                // Needs both Android and the cart's Is_GooglePay_Available flag; a null
                // ConfirmCartCommand throws here.
                return Device.RuntimePlatform == "Android" && _confirmCartCommand.Is_GooglePay_Available;
            }
        }

        #region Scheduling Data
        /// <summary>
        /// Set to tomorrow when the view model is created; it does not move if the page stays open
        /// past midnight.
        /// </summary>
        DateTime _minDate = DateTime.Today.AddDays(1);
        /// <summary>
        /// <value>Property to get/set Scheduling MinDate</value>
        /// </summary>
        public DateTime MinDate
        {
            get
            {
                return _minDate;
            }
            set
            {
                SetValue(ref _minDate, value);
            }
        }


        /// <summary>
        /// Defaults to tomorrow, matching MinDate, so a schedule without a user pick still falls on
        /// the earliest allowed day.
        /// </summary>
        DateTime? _ScheduleDate = DateTime.Today.AddDays(1);
        /// <summary>
        /// <value>Property to get/set Schedule Date</value>
        /// </summary>
        public DateTime? ScheduleDate
        {
            get
            {
                return _ScheduleDate;
            }
            set
            {
                SetValue(ref _ScheduleDate, value);
            }
        }

        /// <summary>
        /// <value>Property to get/set whether the payment is scheduled</value>
        /// </summary>
        public bool SchedulePayment
        {
            get
            {
                return _SchedulePayment;
            }
            set
            {
                SetValue(ref _SchedulePayment, value);
            }
        }
        #endregion
        #endregion

        #region Methods

        /// <summary>
        /// Responsible to edit pay method
        /// </summary>
        /// <returns>Represents async function</returns>
        private async Task EditPayMethod()
        {
            // Setting IsOnAppeared before pushing makes the list reload when the edit page is
            // popped.
            try
            {
                IsOnAppeared = true;
                // Relies on a valid selection; with the index at -1 the lookup throws and the
                // catch shows the error dialog.
                var selected = PaymentMethodList[SelectedPaymentMethodIndex];
                ConfirmCartCommand.WalletId = selected.WalletId;

                // Cards open the card editor; every other method type opens the banking editor,
                // both keyed by WalletId.
                if (selected != null && selected.IsCard)
                    await _navigation.PushAsync(new EditCardMethodView(selected.WalletId));
                else
                    await _navigation.PushAsync(new EditBankingMethodView(selected.WalletId));
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Method to execute on page appearing
        /// </summary>
        /// <returns> async task</returns>
        private async Task OnPageAppeared()
        {
            try
            {
                // Loads only when a load was requested, so returning from pages that do not set
                // the flag keeps the current list and selection.
                if (IsOnAppeared)
                {
                    ShowAPIIndicator();
                    // Cleared before the await so an appearance that fires while the load is
                    // running does not start a second load.
                    IsOnAppeared = false;
                    await GetUserPaymentMethods();
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
            finally
            {
                // Runs on success, failure and the skipped case, so the busy state is always
                // cleared.
                HideAPIIndicator();
            }
        }

        /// <summary>
        /// To get user payment methods
        /// </summary>
        /// <returns>Awaitable task</returns>
        private async Task GetUserPaymentMethods()
        {
            // Reloads the account's pay methods from the server first, then reads the repository's
            // copy; a non-empty return value is an error message.
            ShowAPIIndicator();
            //refresh if needed
            var errorMessage = await _walletRepository.ReloadPayMethodsByAccount(new PayMethodsByAccountRequestModel()
            {
                AccountNumber = ConfirmCartCommand.AccountNumber,
                ConfId = ConfirmCartCommand.ConfId,
                EntityId = ConfirmCartCommand.EntityId,
                EntityName = ConfirmCartCommand.EntityName,
                PhoneNumber = ConfirmCartCommand.PhoneNumber
            });
            //get account data
            UserPaymentMethods = _walletRepository.GetPayMethodsByAccount();
            // Hidden before any dialog so the user is not blocked behind the busy indicator while
            // reading it.
            HideAPIIndicator();
            // On error the message is shown and PaymentMethodList keeps its previous contents.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                await Dialog.ShowInformationDialog(errorMessage);
            }
            else
            {
                //Check whether any actual returned.
                if (UserPaymentMethods != null)
                {
                    // Cards come first and banks after, and SelectedPaymentMethodIndex indexes
                    // this order: with 2 cards and 1 bank, indexes 0 and 1 are cards and 2 is the
                    // bank.
                    List<PaymentMethodBaseModel> paymentMethods = UserPaymentMethods.CardDetails.Cast<PaymentMethodBaseModel>().ToList();
                    paymentMethods.AddRange(UserPaymentMethods.BankDetails.Cast<PaymentMethodBaseModel>().ToList());
                    PaymentMethodList = new ObservableCollection<PaymentMethodBaseModel>(paymentMethods);
                }
            }
        }


        /// <summary>
        /// Method to execute on Next button clicked
        /// </summary>
        /// <returns> async task</returns>
        private async Task OnNextButtonClicked()
        {
            try
            {
                // Ignores taps while a request is running, which keeps one ConfirmCart call in
                // flight at a time.
                if (!IsBusy)
                {
                    ShowAPIIndicator();
                    // On a failed check the indicator is cleared here because the early return
                    // skips the later HideAPIIndicator.
                    if (!await ValidateStep1())
                    {
                        HideAPIIndicator();
                        return;
                    }

                    // A list selection wins over a wallet created by Apple Pay or Google Pay; with
                    // the index at -1 the token-built method is used.
                    if (SelectedPaymentMethodIndex >= 0)
                    {
                        selectedPaymentMethod = PaymentMethodList[SelectedPaymentMethodIndex];
                    }
                    // Copies the chosen wallet into the shared request before it is sent, so
                    // ConfirmCart and the commands built later use the same WalletId.
                    if (selectedPaymentMethod != null)
                        ConfirmCartCommand.WalletId = selectedPaymentMethod.WalletId;

                    MobileApiRequestExecuter obj = new MobileApiRequestExecuter();

                    // A null result leaves the user on this page with no message, because only the
                    // non-null branch navigates.
                    var result = await obj.ConfirmCart(ConfirmCartCommand);
                    HideAPIIndicator();

                    if (result != null)
                    {
                        CheckoutCartCommand checkoutCart = new CheckoutCartCommand();
                        checkoutCart.AccountNumber = ConfirmCartCommand.AccountNumber;
                        checkoutCart.ServiceAddress = ConfirmCartCommand.ServiceAddress;
                        // Null amounts become 0; otherwise the response value is converted to
                        // double, e.g. a decimal 42.50 gives 42.5.
                        checkoutCart.Amount = result.Amount == null ? 0 : Convert.ToDouble(result.Amount);
                        checkoutCart.ConfId = ConfirmCartCommand.ConfId;
                        checkoutCart.EntityId = ConfirmCartCommand.EntityId;
                        checkoutCart.TotalAmount = result.Total == null ? 0 : Convert.ToDouble(result.Total);
                        checkoutCart.WalletId = ConfirmCartCommand.WalletId;
                        checkoutCart.BillingInfo = result.BillingInfo;
                        checkoutCart.IsEntityDueUponReceipt = ConfirmCartCommand.IsEntityDueUponReceipt;
                        checkoutCart.IsController = ConfirmCartCommand.IsController;

                        // Immediate payments go to the three-argument ConfirmPaymentView;
                        // scheduled ones also get a SchedulePaymentCommand.
                        if (!SchedulePayment)
                        {
                            await _navigation.PushAsync(new ConfirmPaymentView(selectedPaymentMethod, checkoutCart, result));
                        }
                        else
                        {
                            // Dates before tomorrow are moved to tomorrow: with today the 10th, a
                            // pick of the 10th becomes the 11th. A null ScheduleDate compares as
                            // false and stays null.
                            checkoutCart.Scheduled_Date = ScheduleDate < DateTime.Today.AddDays(1) ? DateTime.Today.AddDays(1) : ScheduleDate;
                            var scheduleCommand = new SchedulePaymentCommand();
                            // Same clamp as Scheduled_Date, so the order date and the checkout
                            // date always agree.
                            scheduleCommand.OrderDate = ScheduleDate < DateTime.Today.AddDays(1) ? DateTime.Today.AddDays(1) : ScheduleDate;
                            scheduleCommand.AccountNumber = ConfirmCartCommand.AccountNumber;
                            scheduleCommand.ConfId = ConfirmCartCommand.ConfId;
                            scheduleCommand.EntityId = ConfirmCartCommand.EntityId;
                            scheduleCommand.WalletId = ConfirmCartCommand.WalletId;
                            scheduleCommand.TotalAmount = result.Total == null ? 0 : Convert.ToDouble(result.Total);
                            scheduleCommand.Amount = result.Amount == null ? 0 : Convert.ToDouble(result.Amount);
                            // Marks the order as deferred; Is_Autopay and Due_Date are carried
                            // over from the ConfirmCart response.
                            scheduleCommand.IsPayNow = false;
                            scheduleCommand.Is_Autopay = result.Is_Autopay;
                            scheduleCommand.Due_Date = result.Due_Date;
                            await _navigation.PushAsync(new ConfirmPaymentView(selectedPaymentMethod, checkoutCart, result, scheduleCommand));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Clears the busy state here too, so an exception anywhere in the flow does not
                // leave Next blocked by the IsBusy guard.
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Method to Eable Paid Amount
        /// </summary>
        /// <returns></returns>
        void EnablePaidAmount()
        {
            // One-way switch: nothing in this class sets IsPaidAmountEnable back to false.
            IsPaidAmountEnable = true;
        }

        /// <summary>
        /// Method to Validate step 1
        /// </summary>
        /// <returns>Task asynchronously</returns>
        private async Task<bool> ValidateStep1()
        {
            // Checks run in order and stop at the first failure, each showing its own dialog. A
            // selection counts if either the list index or a wallet-pay method is set.
            if (SelectedPaymentMethodIndex < 0 && selectedPaymentMethod == null)
            {
                await Dialog.ShowInformationDialog(Strings.ErrorSelectPaymentMethodToProcess);
                return false;
            }
            else if (ConfirmCartCommand.Amount <= 0)
            {
                await Dialog.ShowInformationDialog(Strings.ErrorAmountShouldGreaterThanZero);
                return false;
            }
            else if (ConfirmCartCommand.FeeDisclosure != null && ConfirmCartCommand.FeeDisclosure.IsLanbevikFee && ConfirmCartCommand.Amount > ConfirmCartCommand.FeeDisclosure.TransactionLimit && this.IsMaxWarningMessageShow && ConfirmCartCommand.FeeDisclosure.TransactionLimit > 0)
            {
                // N2 gives two decimals with group separators, so a limit of 1500 shows as
                // CurrencySymbol followed by 1,500.00 under en-US.
                string tmpValue = Strings.CurrencySymbol + String.Format("{0:N2}", ConfirmCartCommand.FeeDisclosure.TransactionLimit);
                await Dialog.ShowInformationDialog(String.Format(Strings.ErrorMessageRevenueNeutralMaxLimit,tmpValue));
                return false;
            }
            return true;
        }

        /// <summary>
        /// To go next screen for add new method
        /// </summary>
        /// <returns>Awaitable task</returns>
        private async Task AddNewPaymentMethod()
        {
            try
            {
                // Flags a reload so a method added on the next page appears in the list when this
                // page shows again.
                IsOnAppeared = true;
                await _navigation.PushAsync(new AddPaymentMethodView(FromModule.Account, 0, false));
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Method to execute on cancel button clicked
        /// </summary>
        /// <returns> async task</returns>
        private async Task Cancel()
        {
            try
            {
                // Returns to the previous page; the cart is not sent.
                await _navigation.PopAsync();
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Responsible to Show API indicator
        /// </summary>
        private void ShowAPIIndicator()
        {
            // IsBusy doubles as the re-entry guard for OnNextButtonClicked, so showing the
            // indicator also blocks Next.
            IsBusy = true;
        }

        /// <summary>
        /// Responsible to Hide API indicator
        /// </summary>
        private void HideAPIIndicator()
        {
            // Clearing IsBusy re-enables the Next flow.
            IsBusy = false;
        }

        /// <summary>
        /// Event to handle apple pay button uf clicked
        /// </summary>
        /// <returns>Task</returns>
        private async Task ApplePayButton_Clicked()
        {
            try
            {
                // Uses the app-wide platform implementation; its AuthorizePayment return value
                // decides whether this page waits for a token.
                IApplePayAuthorizer paymentservice = DependencyService.Get<IApplePayAuthorizer>(DependencyFetchTarget.GlobalInstance);
                bool isApplepayAvailableOnDevice = paymentservice.AuthorizePayment(this.ConfirmCartCommand);
                if (isApplepayAvailableOnDevice)
                {
                    // Listens for the "ApplePayAuthorizer" message, with this instance as the
                    // subscriber; the token is read from the sender that publishes it.
                    MessagingCenter.Subscribe<IApplePayAuthorizer>(this, "ApplePayAuthorizer", async (sender) =>
                    {
                        IApplePayAuthorizer CallerSender = sender;
                        // Records the token arrival as a handled error in App Center, which logs
                        // the event without crashing the app.
                        Crashes.TrackError(new Exception("Apple pay Tocken Received"));
                        // Null or empty tokens are ignored, so the selection stays unchanged.
                        if (CallerSender.Tocken != null && CallerSender.Tocken.Length > 0)
                        {
                            try
                            {
                                // ParseTocken handles its own failures by returning false, so a
                                // bad token leaves selectedPaymentMethod as it was.
                                this.ParseTocken(CallerSender.Tocken);
                            }
                            catch (Exception ex)
                            {
                                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
                            }
                        }
                    }
                    );
                }
                else
                {
                    // Shown when AuthorizePayment returns false; no subscription is made.
                    await Dialog.ShowErrorDialogAsync("Cannot make payment on device.", "Payment failed");
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private void PaymentService_CanMakePaymentsUpdated(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Static, so it is shared by every instance; it keeps the last handler added so the next
        /// tap, from any page, can detach it before attaching its own.
        /// </summary>
        private static EventHandler<string> authorizationCompleteHandler;

        /// <summary>
        /// Event to handle google pay button uf clicked
        /// </summary>
        /// <returns>Task</returns>
        private async Task GooglePayButton_Clicked()
        {
            try
            {
                // Same global instance on every call, which is why handlers attached to its events
                // outlive this page.
                var paymentserviceClient = DependencyService.Get<IPaymentService>(DependencyFetchTarget.GlobalInstance);

                paymentserviceClient.CanMakePaymentsUpdated += this.PaymentService_CanMakePaymentsUpdated;
                // The service is shared, so only the page tapped last handles the next sheet, once.
                paymentserviceClient.AuthorizationComplete -= authorizationCompleteHandler;
                paymentserviceClient.AuthorizationComplete += authorizationCompleteHandler = this.PaymentserviceClient_AuthorizationComplete;
                // Starts the Google Pay sheet for the cart amount; the outcome arrives later
                // through AuthorizationComplete.
                paymentserviceClient.AuthorizePayment(ConfirmCartCommand.Amount);
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// This event will be triggered after File authorization completed with keys provided
        /// </summary>
        /// <param name="sender">Instance of sender</param>
        /// <param name="tokendata">Token data will have Google pay data after authorizing the wallet</param>
        private async void PaymentserviceClient_AuthorizationComplete(object sender, string tokendata)
        {
            try
            {
                MobileApiRequestExecuter apiRequestExecuter = new MobileApiRequestExecuter();
                // Registers the Google Pay token as a wallet on the server; a null response means
                // the wallet was not added.
                GooglePayResponse response = await apiRequestExecuter.GooglePayAddWallet(tokendata);
                if (response != null)
                {
                    // Updates the request and the local selection together, so a later Next with
                    // no list selection pays with this wallet.
                    this.ConfirmCartCommand.WalletId = response.wallet_id;
                    // Builds a card from the response fields; GetCardType maps the wallet_type
                    // text to a CardTypes value.
                    this.selectedPaymentMethod = new CardModel() { WalletId = response.wallet_id, EntityName = this.ConfirmCartCommand.EntityName, IsCard = true, IsEftBlacklisted = false, LastFour = response.last_four, OwnerName = response.cardholder_name, AccountNumberFromList = this.ConfirmCartCommand.AccountNumber, EntityPhoneNumber = this.ConfirmCartCommand.PhoneNumber, CardType = GetCardType(response.wallet_type), ExpirationMonth = response.exp_month, ExpirationYear = response.exp_year };

                }
                else
                    Dialog.ShowErrorDialog(Strings.ErrorMessageOopsSomethingWentWrong, "Add Google Pay wallet Failed");
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Method to get the user data from the token returned by Apple pay
        /// </summary>
        /// <param name="responseJson">Token data</param>
        /// <returns>True or False</returns>
        private async Task<bool> ParseTocken(string responseJson)
        {
            try
            {
                // Each comma-separated piece is one key/value pair, possibly opening a nested
                // object.
                List<string> tokenData = responseJson.Split(',').ToList();
                MobileApiRequestExecuter apiRequestExecuter = new MobileApiRequestExecuter();

                ApplePayRequest applePayRequest = new ApplePayRequest();
                foreach (string row in tokenData)
                {
                    string[] property = row.Split(':');
                    // Two parts, like "data":"abc", take the key from part 0. Three parts, like
                    // "header":{"publicKeyHash":"abc", take the inner key from part 1. A piece
                    // with no colon throws and the catch returns false.
                    string header = property.Length == 2 ? property[0].Replace("{", "") : property[1].Replace("{", "");
                    switch (header)
                    {
                        case "\"ephemeralPublicKey\"":
                            // Strips braces and quotes from the value; e.g. "abc"} becomes abc.
                            applePayRequest.EphemeralPublicKey = property[1].Replace("}", "").Replace("\"", "");
                            break;
                        case "\"transactionId\"":
                            applePayRequest.TransactionId = property[1].Replace("}", "").Replace("\"", "");
                            break;
                        case "\"publicKeyHash\"":
                            // Read from part 2 because this key is expected inside a nested
                            // object, as in the three-part example above.
                            applePayRequest.PublicKeyHash = property[2].Replace("}", "").Replace("{", "").Replace("\"", "");
                            break;
                        case "\"data\"":
                            applePayRequest.Data = property[1].Replace("}", "").Replace("\"", "");
                            break;
                    }
                }

                // Keys not matched by the switch are skipped, so any unset field is sent with its
                // default value.
                AddPaymentMethodResponse response = await apiRequestExecuter.ApplePayAddWallet(applePayRequest);

                // On failure nothing is changed and the caller keeps the previous selection.
                if (response == null || !response.Success)
                    return false;


                // WalletId is written before the card is built, so the request carries the new
                // wallet as soon as the server accepts it.
                this.ConfirmCartCommand.WalletId = response.WalletId;
                this.selectedPaymentMethod = new CardModel() { WalletId = response.WalletId, EntityName = this.ConfirmCartCommand.EntityName, IsCard = true, IsEftBlacklisted = false, LastFour = response.LastFour, OwnerName = response.OwnerName, AccountNumberFromList = this.ConfirmCartCommand.AccountNumber, EntityPhoneNumber = this.ConfirmCartCommand.PhoneNumber, CardType = GetCardType(response.CardType), ExpirationMonth = (int)response.ExpirationMonth, ExpirationYear = (int)response.ExpirationYear };
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Matches the name in lower case, so "VISA" and "Visa" both give Visa; names not listed,
        /// e.g. "diners", give Other.
        /// </summary>
        private CardTypes GetCardType(string cardType)
        {
            if (cardType.ToLower() == "american express")
            {
                return CardTypes.AmericanExpress;
            }
            else if (cardType.ToLower() == "visa")
            {
                return CardTypes.Visa;
            }
            else if (cardType.ToLower() == "mastercard")
            {
                return CardTypes.MasterCard;
            }
            else if (cardType.ToLower() == "jcb")
            {
                return CardTypes.JCB;
            }
            else if (cardType.ToLower() == "discover")
            {
                return CardTypes.Discover;
            }
            else
            {
                return CardTypes.Other;
            }
        }

        /// <summary>
        /// Reloads the account and returns true only when its due date is strictly before
        /// ScheduleDate. E.g. due the 15th and scheduled the 20th gives true, while the same day
        /// gives false.
        /// </summary>
        public async Task<bool> ValidateDueDate()
        {
            try
            {
                //refresh the account information

                AccountRepository repository = new AccountRepository();
                UserAccountsModel account = await repository.GetAccountsAccountNumberAndEntityID(_confirmCartCommand.AccountNumber, _confirmCartCommand.EntityId);

                // Convert.ToDateTime parses the due date using the current culture; a value it
                // cannot parse throws, which returns false.
                var dueDate = Convert.ToDateTime(account.DueDate);
                // A null ScheduleDate makes this comparison false, so the method returns false.
                if (dueDate < ScheduleDate)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                // Any failure, from the account fetch or the date parse, is reported as false.
                return false;
            }

        }

        #endregion
    }
}
