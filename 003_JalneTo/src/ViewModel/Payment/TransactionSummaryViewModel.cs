using System;
using System.Threading.Tasks;
using System.Windows.Input;
using JalneTo.Api;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Logic.Models.Autopay;
using JalneTo.Logic.Models.History;
using JalneTo.Logic.Models.Payment;
using JalneTo.Logic.Models.Profile;
using JalneTo.Logic.Repository;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View;
using JalneTo.View.Autopay;
using JalneTo.View.History;
using JalneTo.ViewModel.UserControls;
using Xamarin.Forms;

namespace JalneTo.ViewModel.Payment
{
    /// <summary>
    /// View model for the payment outcome screen. Each constructor sets up its commands and then
    /// binds the result, so the failed, successful or scheduled state is fixed on construction.
    /// </summary>
    public class TransactionSummaryViewModel : BaseViewModel
    {
        #region Properties

        private string _transactionFailedDetailsMessage;
        private bool _isController;
        private INavigation _navigation = null;
        private TransactionSummaryModel _transactionSummary = null;
        private bool _isBusy = false;
        private string _transactionStatusMessage = string.Empty;
        private UcLinkButtonViewModel _ucLinkButtonCustomAutopay = null;
        private uint _beforeDueDate = 0;
        private UcRoundedButtonViewModel _ucRoundedButtonEnableAutopay = null;
        private UcRoundedButtonViewModel _ucRoundedButtonRetry = null;
        private bool _isAPIResponseReceived = false;
        private CheckoutCartResponseModel _checkoutCartResponse = null;
        private bool _isTransactionSuccess = false;
        private AutopayCommandInvoker _autopayCommandInvoker = null;
        private ActivateAutopayCommand _activateAutopayCommand = null;
        private ProfileRepository _profileRepository = null;
        private bool _isAutopaySettingVisible = false;
        private bool _IsScheduled = false;
        private string _Scheduleddate = string.Empty;
        #endregion

        /// <summary>
        /// A null response or a non-empty error message leaves ActivateAutopayCommand null, so the
        /// autopay actions and the pay-before-days steppers must only be reachable on a successful
        /// payment.
        /// </summary>
        public TransactionSummaryViewModel(INavigation navigation, CheckoutCartResponseModel checkoutCartResponse, string errorMessage)
        {
            _navigation = navigation;

            _autopayCommandInvoker = new AutopayCommandInvoker();
            _profileRepository = new ProfileRepository();
            if (checkoutCartResponse != null && string.IsNullOrEmpty(errorMessage))
            {
                // The autopay setting is offered only when the response has both AutoPayEnabled
                // and CanHaveAutoPay set.
                IsAutopaySettingVisible = checkoutCartResponse.AutoPayEnabled && checkoutCartResponse.CanHaveAutoPay;
                IsController = checkoutCartResponse.IsController;
                ActivateAutopayCommand = new ActivateAutopayCommand()
                {
                    AccountNumber = checkoutCartResponse.AccountNumber,
                    ConfId = checkoutCartResponse.ConfId,
                    EntityId = checkoutCartResponse.EntityId,
                    WalletId = checkoutCartResponse.WalletId,
                    IsEntityDueUponReceipt = checkoutCartResponse.IsEntityDueUponReceipt
                };
            }

            CancelCommand = new Command(async obj => await Close());
            ViewMorePaymentDetailsCommand = new Command(async obj => await ViewMorePaymentDetails());
            IncrementPayBeforeDaysCommand = new Command(IncrementPayBeforeDays);
            DecrementPayBeforeDaysCommand = new Command(DecrementPayBeforeDays);

            // BindTransactionDetails is async void and is not awaited, so the constructor returns
            // before any exception in it reaches the error dialog.
            BindTransactionDetails(checkoutCartResponse, errorMessage);
        }

        /// <summary>
        /// Scheduled variant: the autopay setting is always hidden and, without an error, the status
        /// title is overwritten after binding, so the order of the last two steps matters.
        /// </summary>
        public TransactionSummaryViewModel(INavigation navigation, CheckoutCartResponseModel checkoutCartResponse, string errorMessage, DateTime scheduledDate)
        {
            _navigation = navigation;

            _autopayCommandInvoker = new AutopayCommandInvoker();
            _profileRepository = new ProfileRepository();
            _isAutopaySettingVisible = false;
            _IsScheduled = true;
            // The date is formatted as month/day/year text, for example the fifth of March 2024
            // becomes "03/05/2024", and is not converted back.
            Scheduleddate = scheduledDate.ToString("MM/dd/yyyy");
            if (checkoutCartResponse != null && string.IsNullOrEmpty(errorMessage))
            {
                IsController = checkoutCartResponse.IsController;
                ActivateAutopayCommand = new ActivateAutopayCommand()
                {
                    AccountNumber = checkoutCartResponse.AccountNumber,
                    ConfId = checkoutCartResponse.ConfId,
                    EntityId = checkoutCartResponse.EntityId,
                    WalletId = checkoutCartResponse.WalletId,
                    IsEntityDueUponReceipt = checkoutCartResponse.IsEntityDueUponReceipt
                };
            }

            CancelCommand = new Command(async obj => await Close());
            ViewMorePaymentDetailsCommand = new Command(async obj => await ViewMorePaymentDetails());
            IncrementPayBeforeDaysCommand = new Command(IncrementPayBeforeDays);
            DecrementPayBeforeDaysCommand = new Command(DecrementPayBeforeDays);

            BindTransactionDetails(checkoutCartResponse, errorMessage);
            // This must come after BindTransactionDetails, which sets the successful or failed
            // title. A scheduled payment with an error message keeps the failed title.
            if (string.IsNullOrEmpty(errorMessage))
                TransactionStatusMessage = Strings.TransactionStatusTitleScheduled;
        }

        #region Properties

        /// <summary>
        /// Cancel the trasanction
        /// </summary>
        public ICommand CancelCommand { private set; get; }

        /// <summary>
        /// View all transaction details
        /// </summary>
        public ICommand ViewMorePaymentDetailsCommand { private set; get; }

        public ICommand IncrementPayBeforeDaysCommand { private set; get; }

        public ICommand DecrementPayBeforeDaysCommand { private set; get; }

        /// <summary>
        /// Scheduled payment date
        /// </summary>
        public string Scheduleddate
        {
            get
            {
                return _Scheduleddate;
            }

            set
            {
                SetValue(ref _Scheduleddate, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the payment is scheduled
        /// </summary>
        public bool IsScheduled
        {
            get
            {
                return _IsScheduled;
            }

            set
            {
                SetValue(ref _IsScheduled, value);
            }
        }

        public CheckoutCartResponseModel CheckoutCartResponse
        {
            get
            {
                return _checkoutCartResponse;
            }

            set
            {
                SetValue(ref _checkoutCartResponse, value);
            }
        }

        /// <summary>
        /// Transaction summary model
        /// </summary>
        public TransactionSummaryModel TransactionSummary
        {
            get
            {
                // Lazily created so bindings never see a null summary model.
                if (_transactionSummary == null)
                {
                    _transactionSummary = new TransactionSummaryModel();
                }

                return _transactionSummary;
            }

            set
            {
                SetValue(ref _transactionSummary, value);
            }
        }

        /// <summary>
        /// For enabling Auto Pay
        /// </summary>
        public ActivateAutopayCommand ActivateAutopayCommand
        {
            get
            {
                return _activateAutopayCommand;
            }

            set
            {
                SetValue(ref _activateAutopayCommand, value);
            }
        }

        /// <summary>
        /// Bool value for displaying busy indicator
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
        /// value for displaying transaction status
        /// </summary>

        public string TransactionStatusMessage
        {
            get
            {
                return _transactionStatusMessage;
            }

            set
            {
                SetValue(ref _transactionStatusMessage, value);
            }
        }

        /// <summary>
        /// view model for Link Button
        /// </summary>
        public UcLinkButtonViewModel UcLinkButtonCustomAutopay
        {
            get
            {
                if (_ucLinkButtonCustomAutopay == null)
                {
                    _ucLinkButtonCustomAutopay = new UcLinkButtonViewModel();
                }

                // A new command is created on every read of this property, replacing the one
                // assigned on the previous read.
                _ucLinkButtonCustomAutopay.LinkButtonCommand = new Command(async obj => await CustomAutopay());
                _ucLinkButtonCustomAutopay.LinkButtonText = Strings.LinkButtonTitleClickHere;

                // The enabled state copies IsBusy as it is at the moment of the read. It is not
                // refreshed when IsBusy changes later.
                _ucLinkButtonCustomAutopay.IsLinkButtonEnabled = IsBusy;

                return _ucLinkButtonCustomAutopay;
            }

            set
            {
                SetValue(ref _ucLinkButtonCustomAutopay, value);
            }
        }

        /// <summary>
        /// Gets the before due date
        /// </summary>
        public uint BeforeDueDate
        {
            get
            {
                return _beforeDueDate;
            }

            set
            {
                SetValue(ref _beforeDueDate, value);
            }
        }

        /// <summary>
        /// view model for button Enable Autopay
        /// </summary>
        public UcRoundedButtonViewModel UcRoundedButtonEnableAutopay
        {
            get
            {
                if (_ucRoundedButtonEnableAutopay == null)
                {
                    _ucRoundedButtonEnableAutopay = new UcRoundedButtonViewModel();
                }

                // A new command is created on every read, the same as for the link button.
                _ucRoundedButtonEnableAutopay.ButtonCommand = new Command(async obj => await EnableAutopay());
                _ucRoundedButtonEnableAutopay.ButtonText = Strings.ButtonEnableAutoPayTitleCaps;

                // Copies IsBusy at the time of the read only.
                _ucRoundedButtonEnableAutopay.IsButtonEnabled = IsBusy;

                return _ucRoundedButtonEnableAutopay;
            }

            set
            {
                SetValue(ref _ucRoundedButtonEnableAutopay, value);
            }
        }

        /// <summary>
        /// view model for button Retry
        /// </summary>
        public UcRoundedButtonViewModel UcRoundedButtonRetry
        {
            get
            {
                if (_ucRoundedButtonRetry == null)
                {
                    _ucRoundedButtonRetry = new UcRoundedButtonViewModel();
                }

                // A new command is created on every read.
                _ucRoundedButtonRetry.ButtonCommand = new Command(async obj => await RetryPayment());
                _ucRoundedButtonRetry.ButtonText = Strings.ButtonRetryTitleCaps;

                // Copies IsBusy at the time of the read only.
                _ucRoundedButtonRetry.IsButtonEnabled = IsBusy;

                return _ucRoundedButtonRetry;
            }

            set
            {
                SetValue(ref _ucRoundedButtonRetry, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether API response is received
        /// </summary>
        public bool IsAPIResponseReceived
        {
            get
            {
                return _isAPIResponseReceived;
            }

            set
            {
                SetValue(ref _isAPIResponseReceived, value);
            }
        }

        public bool IsTransactionSuccess
        {
            get
            {
                return _isTransactionSuccess;
            }

            set
            {
                SetValue(ref _isTransactionSuccess, value);
            }
        }

        public bool IsAutopaySettingVisible
        {
            get
            {
                return _isAutopaySettingVisible;
            }

            set
            {
                SetValue(ref _isAutopaySettingVisible, value);
            }
        }

        public bool IsController
        {
            get
            {
                return _isController;
            }

            set
            {
                SetValue(ref _isController, value);
            }
        }

        public string TransactionFailedDetailsMessage
        {
            get
            {
                return _transactionFailedDetailsMessage;
            }

            set
            {
                SetValue(ref _transactionFailedDetailsMessage, value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Binding the transaction details to return
        /// </summary>
        /// <param name="checkoutCartResponse">checkout cart response</param>
        /// <param name="errorMessage">error message</param>
        private async void BindTransactionDetails(CheckoutCartResponseModel checkoutCartResponse, string errorMessage)
        {
            try
            {
                ShowAPIIndicator();

                // A null response leaves any existing CheckoutCartResponse in place.
                if (checkoutCartResponse != null)
                    CheckoutCartResponse = checkoutCartResponse;

                // Any non-empty error message means failure, whether or not a response object was
                // also passed.
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    IsTransactionSuccess = false;
                    TransactionStatusMessage = Strings.LabelTransactionFailed;
                    TransactionFailedDetailsMessage = errorMessage;
                }
                else
                {
                    IsTransactionSuccess = true;
                    TransactionStatusMessage = Strings.LabelTransactionSuccessful;
                    // On success this may assign null if the response was null, which later breaks
                    // ViewMorePaymentDetails.
                    CheckoutCartResponse = checkoutCartResponse;
                }

                HideAPIIndicator();

                // Set only after the status fields are filled, so views gated on it never show a
                // half-bound state.
                IsAPIResponseReceived = true;
            }
            catch (Exception exception)
            {
                HideAPIIndicator();

                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, exception.StackTrace);
            }
        }

        /// <summary>
        /// Pop to root page
        /// </summary>
        private async Task Close()
        {
            try
            {
                await _navigation.PopToRootAsync();
            }
            catch (Exception exception)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, exception.StackTrace);
            }
        }

        /// <summary>
        /// Navigate to Transaction Summary page, or to the second tab for a scheduled payment
        /// </summary>
        private async Task ViewMorePaymentDetails()
        {
            try
            {
                ShowAPIIndicator();

                // Reloads one month of history so the payment just made can be looked up by its
                // transaction id.
                var _historyRepository = new HistoryRepository();
                // The returned error message is ignored. If the lookup finds nothing, a null model
                // is passed to the summary view.
                string errorMessage = await _historyRepository.ReloadHistory(1);
                // Throws if CheckoutCartResponse is null, and the outer catch shows the error
                // dialog.
                HistoryModel historyModel = _historyRepository.GetHistoryByTransactionNumber(CheckoutCartResponse.TransactionId);

                // The indicator is hidden only on the success path. If the reload throws, the
                // outer catch leaves IsBusy true.
                HideAPIIndicator();

                if (!IsScheduled)
                {
                    var transactionSummary = new TransactionSummaryView(historyModel);
                    await _navigation.PushAsync(transactionSummary);
                }
                else
                {
                    try
                    {
                        // The cast assumes the main page is a HomeView with at least two tabs.
                        // Otherwise the inner catch shows the error dialog.
                        var home = (HomeView)Application.Current.MainPage;
                        TabbedPage tabbedPage = home;
                        // A scheduled payment is shown on the second tab rather than as a pushed
                        // detail page.
                        tabbedPage.CurrentPage = tabbedPage.Children[1];
                    }
                    catch (Exception exception)
                    {
                        await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, exception.StackTrace);
                    }
                }
            }
            catch (Exception exception)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, exception.StackTrace);
            }
        }

        /// <summary>
        /// Enable Autopay
        /// </summary>
        private async Task EnableAutopay()
        {
            try
            {
                ShowAPIIndicator();

                // Uses the PayBeforeDays value adjusted by the steppers. A null
                // ActivateAutopayCommand is passed through as it is.
                var response = await new MobileApiRequestExecuter().ActivateAutopay(ActivateAutopayCommand);

                HideAPIIndicator();

                // A null response closes nothing and shows nothing. The user stays on this screen.
                if (response != null)
                {
                    ActivateAutopayResponseModel responseData = response;
                    await Dialog.ShowInformationDialog(responseData.Message);

                    await _navigation.PopToRootAsync();
                }
            }
            catch (Exception exception)
            {
                HideAPIIndicator();

                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, exception.StackTrace);
            }
        }

        /// <summary>
        /// Custom Autopay
        /// </summary>
        private async Task CustomAutopay()
        {
            try
            {
                // Throws if ActivateAutopayCommand is null, that is, on a failed payment. WalletId
                // is not copied into the save command.
                var saveAutopayCommand = new SaveAutopayCommand();
                saveAutopayCommand.AccountNumber = ActivateAutopayCommand.AccountNumber;
                saveAutopayCommand.ConfId = ActivateAutopayCommand.ConfId;
                saveAutopayCommand.EntityId = ActivateAutopayCommand.EntityId;
                saveAutopayCommand.IsEntityDueUponReceipt = ActivateAutopayCommand.IsEntityDueUponReceipt;

                ShowAPIIndicator();

                // The profile is read before the reload, so the email used here is the cached one,
                // not the refreshed one.
                ProfileModel profileData = _profileRepository.GetProfileDetails();

                await _profileRepository.ReloadProfileDetails();

                HideAPIIndicator();

                // A missing or blank email leaves the save command's Email unset.
                if (profileData != null && !string.IsNullOrWhiteSpace(profileData.Email))
                {
                    saveAutopayCommand.Email = profileData.Email;
                }

                await _navigation.PushAsync(new AddAutopayPaymentMethodsView(saveAutopayCommand, isCancelToolbarButtonShow: true));
            }
            catch (Exception exception)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, exception.StackTrace);
            }
        }

        /// <summary>
        /// Increments pay before days by 1 if it is less than 5
        /// </summary>
        private void IncrementPayBeforeDays()
        {
            // Keeps PayBeforeDays within 0 to 5. Throws if ActivateAutopayCommand is null.
            if (ActivateAutopayCommand.PayBeforeDays < 5)
            {
                ++ActivateAutopayCommand.PayBeforeDays;
            }
        }

        /// <summary>
        /// Decrements pay before days by 1 if it is greater than 0
        /// </summary>
        private void DecrementPayBeforeDays()
        {
            // The lower bound of 0 also keeps the value from going negative.
            if (ActivateAutopayCommand.PayBeforeDays > 0)
            {
                --ActivateAutopayCommand.PayBeforeDays;
            }
        }

        /// <summary>
        /// Go back to enter amount for making payment
        /// </summary>
        private async Task RetryPayment()
        {
            try
            {
                // Removes the top page of the stack first, then pops the page now on top, so two
                // pages are dropped in all. This needs at least two pages above the root.
                _navigation.RemovePage(_navigation.NavigationStack[_navigation.NavigationStack.Count - 1]);

                await _navigation.PopAsync();
            }
            catch (Exception exception)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, exception.StackTrace);
            }
        }

        /// <summary>
        /// Show busy indicator
        /// </summary>
        private void ShowAPIIndicator()
        {
            IsBusy = true;
        }

        /// <summary>
        /// Hide busy indicator
        /// </summary>
        private void HideAPIIndicator()
        {
            IsBusy = false;
        }
        #endregion
    }
}
