/*
 * Backs a page for adding a card or bank account as a payment method. All entered values live in
 * one AddPaymentMethodCommand, which the bindings, the scanner fill-in, the billing preload, the
 * validators and the save calls all read and write. When the page appears, OnPageAppear copies any
 * scanned card into that object while the card tab is shown, then preloads stored default billing
 * details, which also sets IsBillingInformationAvailable and SelectedState. The two rounded
 * buttons run AddNewCardMethod or AddNewBankingMethod. Each validates first, then stamps the
 * method type, state and account fields, posts the object through MobileApiRequestExecuter and, on
 * success, may copy the address into the profile before navigating back according to the
 * originating module.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Contracts;
using JalneTo.Logic.Commands.Wallet;
using JalneTo.Logic.Models.Common;
using JalneTo.Logic.Models.Payment;
using JalneTo.Logic.Models.Profile;
using JalneTo.Logic.Models.Wallet;
using JalneTo.Logic.Repository;
using JalneTo.Resources;
using JalneTo.Service.Models.Wallet;
using JalneTo.Utility;
using JalneTo.View.UserPopups;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Wallet
{
    /// <summary>
    /// Only the two validators are protected, so subclasses can run the same checks. Every other
    /// workflow method is private and is reached through the ICommand properties or the rounded
    /// button view models.
    /// </summary>
    public class AddPaymentMethodViewModel : BaseViewModel
    {
        #region Private Variables
        /// <summary>
        /// Identifies the screen that opened this page. After a successful save, Wallet pops to the
        /// root, and Account, AutoPay and ReplacePaymentMethod pop one page. Any other value leaves
        /// the page where it is.
        /// </summary>
        private FromModule _fromModule;
        private INavigation _navigation = null;
        private bool _isBusy = false;
        /// <summary>
        /// Becomes true only when CheckBillingInfo finds a stored default billing model that
        /// carries an address. While it is false and IsDefaultBillingInformation is true, the
        /// validators check the profile address fields and a successful save writes them back to
        /// the profile.
        /// </summary>
        private bool _isBillingInformationAvailable = false;
        /// <summary>
        /// Flipped by ConfigureDefaultBillingInformationUpdateCommand. It starts true, and the
        /// constructor sets it true again through the property.
        /// </summary>
        private bool _isDefaultBillingInformation = true;
        private UcRoundedButtonViewModel _ucRoundedAddCardMethod = null;
        private UcRoundedButtonViewModel _ucRoundedAddBankingMethod = null;
        /// <summary>
        /// True shows the card tab and false shows the bank tab. OnPageAppear copies scanned card
        /// data only while it is true.
        /// </summary>
        private bool _isCardVisible = false;
        /// <summary>
        /// At bank save time, true is sent as AccountType "checking" and false as "savings".
        /// </summary>
        private bool _isCheckingAccount = true;
        /// <summary>
        /// At bank save time, true is sent as Business false and false as Business true.
        /// </summary>
        private bool _isPersonalAccount = true;
        private bool _isAddPaymentMethodButtonVisible = true;
        private bool _isTapToScanCardVisible = true;
        /// <summary>
        /// The single mutable form model shared by the bindings, the scanner fill-in, the billing
        /// preload, the validation and the API call. The constructor creates it once.
        /// </summary>
        private AddPaymentMethodCommand _paymentMethodCommand = null;
        private WalletCommandInvoker _walletCommandInvoker = null;
        private ProfileRepository _profileRepository = null;
        private DefaultBillingRepository _defaultBillingRepository = null;
        private ObservableCollection<StateModel> _stateList = null;
        private StateModel _selectedState = null;
        private bool _isDefaultBillingVisible = false;
        /// <summary>
        /// Set by the edit view models: a blank card number or security code keeps the stored one.
        /// </summary>
        protected bool _isEditing = false;
        #endregion

        #region Constructor
        /// <summary>
        /// entityId is stored on the form model so that the add request carries it, and isCardsShow
        /// picks the starting tab. The state list is built here, so it already exists when
        /// CheckBillingInfo looks up the stored state abbreviation.
        /// </summary>
        public AddPaymentMethodViewModel(INavigation navigation, FromModule fromModule, long entityId, bool isCardsShow = false)
        {
            _navigation = navigation;
            _fromModule = fromModule;
            this._walletCommandInvoker = new WalletCommandInvoker();
            this._profileRepository = new ProfileRepository();
            this._defaultBillingRepository = new DefaultBillingRepository();
            this.IsDefaultBillingInformation = true;
            this.IsCardVisible = isCardsShow;
            this.ShowCardTabCommand = new Command(ShowCardTab);
            this.ShowBankingTabCommand = new Command(ShowBankingTab);
            this.ShowSavingAccountCommand = new Command(ShowSavingAccount);
            this.ShowCheckingAccountCommand = new Command(ShowCheckingAccount);
            this.ShowPersonalAccountCommand = new Command(ShowPersonalAccount);
            this.ShowBuisnessAccountCommand = new Command(ShowBuisnessAccount);
            // These async lambdas run as async void from the command's side, so exceptions cannot
            // reach the caller. Each method started this way catches its own exceptions and shows
            // the generic error dialog.
            this.ScanCardCommand = new Command(async (obj) => await ScanCard());
            this.OnPageAppearCommand = new Command(async (obj) => await OnPageAppear());
            this.ShowCvvHelpCommand = new Command(async (obj) => await ShowCvvHelp());
            this.GetBankNameCommand = new Command(async (obj) => await GetBankNameByRoutingNumber(obj));
            this.ConfigureDefaultBillingInformationUpdateCommand = new Command(async (obj) => await UpdateBillingInformation());
            this.PaymentMethodCommand = new AddPaymentMethodCommand();
            this.PaymentMethodCommand.EntityId = entityId;
            this.StateList = new ObservableCollection<StateModel>(CommonUtility.ListOfStates());
        }
        #endregion

        #region Public Commnads
        /// <summary>
        /// Show card tab command
        /// </summary>
        public ICommand ShowCardTabCommand { get; private set; }

        /// <summary>
        /// Show banking tab command
        /// </summary>
        public ICommand ShowBankingTabCommand { get; private set; }

        /// <summary>
        /// Select Saving Account radio control
        /// </summary>
        public ICommand ShowSavingAccountCommand { get; private set; }

        /// <summary>
        /// Select Checking Account radio control
        /// </summary>
        public ICommand ShowCheckingAccountCommand { get; private set; }

        /// <summary>
        /// Select Personal Account radio control
        /// </summary>
        public ICommand ShowPersonalAccountCommand { get; private set; }

        /// <summary>
        /// Select Buisness Account radio control
        /// </summary>
        public ICommand ShowBuisnessAccountCommand { get; private set; }

        /// <summary>
        /// Scan the card details.
        /// </summary>
        public ICommand ScanCardCommand { get; private set; }

        /// <summary>
        /// Page appear command
        /// </summary>
        public ICommand OnPageAppearCommand { get; private set; }

        /// <summary>
        /// Show cvv help popup command
        /// </summary>
        public ICommand ShowCvvHelpCommand { get; private set; }

        /// <summary>
        /// Get bank name by routing number 
        /// </summary>
        public ICommand GetBankNameCommand { get; private set; }

        /// <summary>
        /// Configure command 
        /// </summary>
        public ICommand ConfigureDefaultBillingInformationUpdateCommand
        {
            get;
            private set;
        }
        #endregion

        #region Public Variables
        /// <summary>
        /// Add add card method round rectangle button view model.
        /// </summary>
        public UcRoundedButtonViewModel UcRoundedAddCardMethod
        {
            // The instance is created lazily, but the command, caption and enabled flag are
            // reassigned on every read. Each read therefore returns the same instance, carrying a
            // fresh Command bound to AddNewCardMethod and the IsBusy value at the moment of the
            // read.
            get
            {
                if (this._ucRoundedAddCardMethod == null)
                {
                    this._ucRoundedAddCardMethod = new UcRoundedButtonViewModel();
                }

                this._ucRoundedAddCardMethod.ButtonCommand = new Command(async (obj) => await AddNewCardMethod());
                this._ucRoundedAddCardMethod.ButtonText = Strings.ButtonAddTitle;
                this._ucRoundedAddCardMethod.IsButtonEnabled = this.IsBusy;

                return this._ucRoundedAddCardMethod;
            }
            set
            {
                this.SetValue(ref this._ucRoundedAddCardMethod, value, nameof(UcRoundedAddCardMethod));
            }
        }

        /// <summary>
        /// Add add banking method round rectangle button view model.
        /// </summary>
        public UcRoundedButtonViewModel UcRoundedAddBankingMethod
        {
            // Works like UcRoundedAddCardMethod, but the fresh Command it attaches on each read
            // runs AddNewBankingMethod.
            get
            {
                if (this._ucRoundedAddBankingMethod == null)
                {
                    this._ucRoundedAddBankingMethod = new UcRoundedButtonViewModel();
                }

                this._ucRoundedAddBankingMethod.ButtonCommand = new Command(async (obj) => await AddNewBankingMethod());
                this._ucRoundedAddBankingMethod.ButtonText = Strings.ButtonAddTitle;
                this._ucRoundedAddBankingMethod.IsButtonEnabled = this.IsBusy;

                return this._ucRoundedAddBankingMethod;
            }
            set
            {
                this.SetValue(ref this._ucRoundedAddBankingMethod, value, nameof(UcRoundedAddBankingMethod));
            }
        }

        /// <summary>
        /// Is dialog busy with API call.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }

            set
            {
                this.SetValue(ref _isBusy, value, nameof(IsBusy));
            }
        }

        /// <summary>
        /// Default payment method billing address available or not?
        /// </summary>
        public bool IsBillingInformationAvailable
        {
            get
            {
                return _isBillingInformationAvailable;
            }

            set
            {
                this.SetValue(ref _isBillingInformationAvailable, value, nameof(IsBillingInformationAvailable));
            }
        }

        /// <summary>
        /// Is default billing information.
        /// </summary>
        public bool IsDefaultBillingInformation
        {
            get
            {
                return _isDefaultBillingInformation;
            }

            set
            {
                this.SetValue(ref _isDefaultBillingInformation, value, nameof(IsDefaultBillingInformation));
            }
        }

        /// <summary>
        /// Determine the card type information.
        /// </summary>
        public bool IsCardVisible
        {
            get
            {
                return _isCardVisible;
            }

            set
            {
                this.SetValue(ref _isCardVisible, value, nameof(IsCardVisible));
            }
        }

        /// <summary>
        /// Determine the checking account type information.
        /// </summary>
        public bool IsCheckingAccount
        {
            get
            {
                return _isCheckingAccount;
            }

            set
            {
                this.SetValue(ref _isCheckingAccount, value, nameof(IsCheckingAccount));
            }
        }

        /// <summary>
        /// Determine the personal account type information.
        /// </summary>
        public bool IsPersonalAccount
        {
            get
            {
                return _isPersonalAccount;
            }

            set
            {
                this.SetValue(ref _isPersonalAccount, value, nameof(IsPersonalAccount));
            }
        }

        /// <summary>
        /// Gets or sets the payment method details.
        /// </summary>
        public AddPaymentMethodCommand PaymentMethodCommand
        {
            get
            {
                return _paymentMethodCommand;
            }

            set
            {
                this.SetValue(ref _paymentMethodCommand, value, nameof(PaymentMethodCommand));
            }
        }

        /// <summary>
        /// Determine tap to scan card area is visible or not.
        /// </summary>
        public bool IsTapToScanCardVisibleAddPaymentMethod
        {
            get
            {
                return _isTapToScanCardVisible;
            }

            set
            {
                this.SetValue(ref _isTapToScanCardVisible, value, "IsTapToScanCardVisible");
            }
        }

        /// <summary>
        /// Determine add payment button visible or not.
        /// </summary>
        public bool IsAddPaymentMethodButtonVisible
        {
            get
            {
                return _isAddPaymentMethodButtonVisible;
            }

            set
            {
                this.SetValue(ref _isAddPaymentMethodButtonVisible, value, nameof(IsAddPaymentMethodButtonVisible));
            }
        }

        /// <summary>
        /// Get or sets the state list.
        /// </summary>
        public ObservableCollection<StateModel> StateList
        {
            get
            {
                return _stateList;
            }

            set
            {
                this.SetValue(ref _stateList, value, nameof(StateList));
            }
        }

        /// <summary>
        /// Gets or sets the selected state
        /// </summary>
        public StateModel SelectedState
        {
            get
            {
                return _selectedState;
            }

            set
            {
                this.SetValue(ref _selectedState, value, nameof(SelectedState));
            }
        }

        /// <summary>
        /// Gets or sets the payment default billing availability
        /// </summary>
        public bool IsDefaultBillingVisible
        {
            get
            {
                return _isDefaultBillingVisible;
            }

            set
            {
                this.SetValue(ref _isDefaultBillingVisible, value, nameof(IsDefaultBillingVisible));
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Ons the page appear event notification call.
        /// </summary>
        private async Task OnPageAppear()
        {
            try
            {
                // Scanned data is applied only while the card tab is visible. The service is
                // fetched as the global instance, so this reads the same scanner object that
                // ScanCard started.
                if (this.IsCardVisible)
                {
                    ICardService cardScannerService = DependencyService.Get<ICardService>(DependencyFetchTarget.GlobalInstance);

                    if (cardScannerService != null)
                    {
                        CardInfo cardInfo = cardScannerService.GetScannedCardInfo();
                        if (cardInfo != null)
                        {
                            this.PaymentMethodCommand.NameOnCard = cardInfo.CardholderName;
                            this.PaymentMethodCommand.CardNumber = cardInfo.CardNumber;
                            // The month is padded to two digits, so 3 becomes "03". This matches
                            // the two-digit month that the expiry pattern in ValidateCardDetails
                            // requires.
                            this.PaymentMethodCommand.CardExpirationMonth = cardInfo.ExpiryMonth.ToString().PadLeft(2, '0');
                            // A four-digit year keeps only its last two digits, so 2027 becomes
                            // "27". Shorter values pass through unchanged, and ValidateCardDetails
                            // later prefixes "20" to rebuild the full year.
                            this.PaymentMethodCommand.CardExpirationYear = cardInfo.ExpiryYear.ToString().Length > 2 ? cardInfo.ExpiryYear.ToString().Substring(2, 2) : cardInfo.ExpiryYear.ToString();
                            this.PaymentMethodCommand.CardSecurityCode = cardInfo.Cvv;
                        }
                    }
                }


                // Runs on every appearance, whichever tab is shown. When stored billing is found,
                // it overwrites the email, names, phone and address already in the form model.
                await CheckBillingInfo(); // Load the billing information.
            }
            catch (Exception ex)
            {
                // Clears the busy flag in case the failure happened after CheckBillingInfo raised
                // it.
                this.HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync($"{Strings.ErrorMessageOopsSomethingWentWrong}", ex.StackTrace);
            }
        }


        /// <summary>
        /// Check the default billing and load data into the page.
        /// </summary>
        private async Task CheckBillingInfo()
        {
            ShowAPIIndicator();

            var billingModel = this._defaultBillingRepository.GetDefaultBilling();

            string error = await this._defaultBillingRepository.ReloadDefaultBilling();

            HideAPIIndicator();

            // Reset before the success check. A reload error or a missing address therefore leaves
            // billing marked unavailable, which switches validation to the profile address path
            // and enables the profile update after saving.
            IsBillingInformationAvailable = false;
            // Contact fields are copied whenever a model exists and the reload reported no error.
            // Availability is set only when the model also carries an address.
            if (string.IsNullOrEmpty(error) && billingModel != null) // success return
            {
                this.PaymentMethodCommand.Email = billingModel.Email;
                this.PaymentMethodCommand.FirstName = billingModel.FirstName;
                this.PaymentMethodCommand.LastName = billingModel.LastName;
                this.PaymentMethodCommand.Phone = billingModel.Phone;

                if (billingModel.Address != null)
                {
                    IsBillingInformationAvailable = true;
                    this.PaymentMethodCommand.Address = billingModel.Address.Address;
                    this.PaymentMethodCommand.State = billingModel.Address.State;
                    this.PaymentMethodCommand.City = billingModel.Address.City;
                    this.PaymentMethodCommand.ZipCode = billingModel.Address.Zip;

                    if (!string.IsNullOrWhiteSpace(billingModel.Address.State) && this.StateList != null)
                    {
                        // Matches the stored text against each entry's Abbreviations.
                        // SingleOrDefault leaves SelectedState null when nothing matches, and both
                        // address validators then report the state as missing.
                        SelectedState = this.StateList.SingleOrDefault(obj => obj.Abbreviations.Equals(billingModel.Address.State));
                    }
                }
            }
        }

        /// <summary>
        /// Update information into the Profile page.
        /// </summary>
        private async Task UpdateProfileData()
        {
            // Called only after a successful add. It copies phone, address, zip code, city and
            // state from the form model onto the profile object returned by GetProfileDetails,
            // then calls UpdateProfileDetails.
            string error = await this._profileRepository.ReloadProfileDetails();
            ProfileModel ProfileData = this._profileRepository.GetProfileDetails();

            ProfileData.Phone = this.PaymentMethodCommand.Phone;
            ProfileData.Address = this.PaymentMethodCommand.Address;
            ProfileData.ZipCode = this.PaymentMethodCommand.ZipCode;
            ProfileData.City = this.PaymentMethodCommand.City;
            ProfileData.State = this.PaymentMethodCommand.State;

            await this._profileRepository.UpdateProfileDetails();
        }
        /// <summary>
        /// Validates first. ValidateCardDetails shows its own dialog and returns false on any
        /// problem, in which case nothing is sent and the busy flag is never raised. Otherwise the
        /// method stamps the card method type and the picker's state abbreviation, and submits the
        /// whole form model.
        /// </summary>
        private async Task AddNewCardMethod()
        {
            try
            {
                if (await this.ValidateCardDetails())
                {
                    ShowAPIIndicator();

                    this.PaymentMethodCommand.MethodType = "card";
                    // The submitted state always comes from the picker, replacing any State text
                    // that CheckBillingInfo loaded.
                    this.PaymentMethodCommand.State = this.SelectedState.Abbreviations;
                    var _fileTransferManager = new MobileApiRequestExecuter();
                    var result = await _fileTransferManager.AddPaymentMethod(this.PaymentMethodCommand);

                    // The profile is updated only when the add succeeded, no stored default
                    // billing address existed and the default-billing option is still on. This is
                    // the same pairing of flags under which the validators checked the profile
                    // address fields.
                    if (result && (!IsBillingInformationAvailable && IsDefaultBillingInformation))
                    {
                        await UpdateProfileData();
                    }

                    // Lowered only after the optional profile update, so the indicator covers both
                    // remote calls.
                    HideAPIIndicator();
                    // A false result leaves the page open, and this method shows no message for
                    // it.
                    if (result)
                    {
                        if (this._fromModule == FromModule.Wallet)
                        {
                            // Go back to parent page
                            await _navigation.PopToRootAsync();
                        }
                        else if (this._fromModule == FromModule.AutoPay || this._fromModule == FromModule.Account || this._fromModule == FromModule.ReplacePaymentMethod)
                        {
                            // Pop only current page
                            await _navigation.PopAsync();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync($"{Strings.ErrorMessageOopsSomethingWentWrong}", ex.StackTrace);
            }
        }

        /// <summary>
        /// Scan the card details
        /// </summary>
        private async Task ScanCard()
        {
            try
            {
                // Only starts the capture. The scanned values reach the form later, when
                // OnPageAppear reads GetScannedCardInfo from the same global service. A missing
                // service is skipped through the null-conditional call.
                ICardService cardScanner = DependencyService.Get<ICardService>(DependencyFetchTarget.GlobalInstance);
                cardScanner?.StartCapture();
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync($"{Strings.ErrorMessageOopsSomethingWentWrong}", ex.StackTrace);
            }
        }

        /// <summary>
        /// Add bank account info to the valut.
        /// </summary>
        private async Task AddNewBankingMethod()
        {
            try
            {
                if (await this.ValidateBankingDetails())
                {
                    ShowAPIIndicator();

                    this.PaymentMethodCommand.MethodType = "bank";
                    // For example, tapping the business option clears IsPersonalAccount, so
                    // Business is sent as true.
                    if (IsPersonalAccount)
                    {
                        this.PaymentMethodCommand.Business = false;
                    }
                    else
                    {
                        this.PaymentMethodCommand.Business = true;
                    }

                    // Checking is the default. "savings" is sent only after
                    // ShowSavingAccountCommand has cleared IsCheckingAccount.
                    if (IsCheckingAccount)
                    {
                        this.PaymentMethodCommand.AccountType = "checking";
                    }
                    else
                    {
                        this.PaymentMethodCommand.AccountType = "savings";
                    }
                    this.PaymentMethodCommand.State = this.SelectedState.Abbreviations;

                    var _fileTransferManager = new MobileApiRequestExecuter();
                    var result = await _fileTransferManager.AddPaymentMethod(this.PaymentMethodCommand);

                    if (result && (!IsBillingInformationAvailable && IsDefaultBillingInformation))
                    {
                        await UpdateProfileData();
                    }

                    HideAPIIndicator();
                    if (result)
                    {
                        if (this._fromModule == FromModule.Wallet)
                        {
                            // Go back to parent page
                            await _navigation.PopToRootAsync();
                        }
                        else if (this._fromModule == FromModule.Account || this._fromModule == FromModule.AutoPay || this._fromModule == FromModule.ReplacePaymentMethod)
                        {
                            // Pop only current page
                            await _navigation.PopAsync();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync($"{Strings.ErrorMessageOopsSomethingWentWrong}", ex.StackTrace);
            }
        }

        /// <summary>
        /// validate banking details
        /// </summary>
        protected async Task<bool> ValidateBankingDetails()
        {
            // Missing required fields go into one list, and the format and lookup problems go into
            // separate strings. All of them are then joined into a single dialog message, and the
            // method returns true only when no message was built.
            List<string> lstReqError = new List<string>();
            string errorMessage = string.Empty;
            string errInvalidRoutingNumber = string.Empty;
            string errAccountNoNotMatched = string.Empty;
            if (this.PaymentMethodCommand == null)
            {
                await Dialog.ShowInformationDialog(Strings.ErrorEnterTheBankDetails);
                return false;
            }
            else
            {
                if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.RoutingNumber))
                {
                    lstReqError.Add(Strings.LabelTextRouterNumber);
                }
                else
                {
                    // GetBankNameByRoutingNumber fills BankName and clears it at the start of each
                    // lookup. A routing number with no resolved bank name therefore counts as
                    // invalid.
                    if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.BankName))
                    {
                        errInvalidRoutingNumber = "Invalid Routing Number";
                    }
                }
                if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.AccountNumber))
                {
                    lstReqError.Add(Strings.LabelTextAccountNumber);
                }
                if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.ConfirmAccountNumber))
                {
                    lstReqError.Add(Strings.LabelTextReEnterAccountNumber);
                }
                else
                {
                    // The minimum length is checked only when the two entries match. For example,
                    // "123" typed twice gives the minimum-length error, while "1234" and "1243"
                    // give only the mismatch error.
                    if (!(this.PaymentMethodCommand.ConfirmAccountNumber.Equals(this.PaymentMethodCommand.AccountNumber)))
                    {
                        errAccountNoNotMatched = String.Format(Strings.ErrorTwoFieldsDontMatch, Strings.LabelTextAccountNumber, Strings.LabelTextReEnterAccountNumber);
                    }
                    else if (!string.IsNullOrEmpty(this.PaymentMethodCommand.AccountNumber) && this.PaymentMethodCommand.AccountNumber.Length < 4)
                    {
                        errAccountNoNotMatched = Strings.ErrorAccountNumberMinimumLength;
                    }
                }
                // With three missing labels A, B and C, the list reads "A, B and C"; with one
                // label, it is just that label. The result is placed into the
                // REQUIRD_FEILD_EXPERESSION format.
                if (lstReqError != null && lstReqError.Count > 0)
                {
                    string requiredFields = lstReqError.Count() > 1 ? string.Join(", ", lstReqError.Take(lstReqError.Count() - 1)) + " and " + lstReqError.Last() : lstReqError.FirstOrDefault();
                    errorMessage = string.Format(Strings.REQUIRD_FEILD_EXPERESSION, requiredFields);
                }
                // The final message lists the required fields first, then the account number
                // error, then the routing number error, then the address errors, each on its own
                // line.
                if (!string.IsNullOrEmpty(errAccountNoNotMatched))
                    errorMessage = string.IsNullOrEmpty(errorMessage) ? errAccountNoNotMatched : string.Format("{0}\n{1}", errorMessage, errAccountNoNotMatched);
                if (!string.IsNullOrEmpty(errInvalidRoutingNumber))
                    errorMessage = string.IsNullOrEmpty(errorMessage) ? errInvalidRoutingNumber : string.Format("{0}\n{1}", errorMessage, errInvalidRoutingNumber);
                // A non-default billing address needs the full contact and address check. With the
                // default address chosen but none stored, only the profile address fields are
                // checked, because a successful save copies them to the profile.
                if (!this.PaymentMethodCommand.IsDefaultBillingAddress)
                {
                    string billingError = ValidateBillingAddress();
                    if (!string.IsNullOrEmpty(billingError))
                        errorMessage = string.IsNullOrEmpty(errorMessage) ? billingError : string.Format("{0}\n{1}", errorMessage, billingError);
                }
                else if (!IsBillingInformationAvailable && IsDefaultBillingInformation)
                {
                    string profileError = ValidateProfileAddress();
                    if (!string.IsNullOrEmpty(profileError))
                        errorMessage = string.IsNullOrEmpty(errorMessage) ? profileError : string.Format("{0}\n{1}", errorMessage, profileError);
                }
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    await Dialog.ShowInformationDialog(errorMessage);
                    return false;
                }
                else
                {
                    return true;
                }

            }
        }

        /// <summary>
        /// Validate the card details.
        /// </summary>
        protected async Task<bool> ValidateCardDetails()
        {
            // Follows the same structure as the bank validator and adds the expiry and security
            // code rules. The CommonUtility.ValidateCreditCard check runs only after every other
            // check has passed, so its message always appears on its own.
            List<string> lstReqError = new List<string>();
            string errorMessage = string.Empty;
            string expirationInvalidErr = string.Empty;
            CardTypes? cardType = null;

            if (this.PaymentMethodCommand == null)
            {
                await Dialog.ShowInformationDialog(Strings.ErrorEnterTheCardDetails);
                return false;
            }
            else
            {
                // Required field validation

                if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.NameOnCard))
                {
                    lstReqError.Add(Strings.LabelTextNameOnTheCard);
                }

                if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.CardNumber))
                {
                    // While editing, a blank number is allowed. cardType then stays null, so the
                    // security code rule expects three characters.
                    if (!_isEditing) lstReqError.Add(Strings.LabelTextCardNumber);
                }
                else
                {
                    // The card type is derived only to choose the expected security code length
                    // below.
                    cardType = CommonUtility.GetCardTypeFromNumber(this.PaymentMethodCommand.CardNumber);
                }
                if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.CardExpirationMonth) || string.IsNullOrWhiteSpace(this.PaymentMethodCommand.CardExpirationYear))
                {
                    lstReqError.Add(Strings.LabelTextExpiration);
                }
                else
                {
                    // The month must be 01 to 12 and the year exactly two digits at the end of the
                    // text. A month of "1" or a year of "2027" fails here.
                    Regex dateExpression = new Regex("(0[1-9]|10|11|12)/[0-9]{2}$");
                    var match = dateExpression.Match(this.PaymentMethodCommand.CardExpirationMonth + "/" + this.PaymentMethodCommand.CardExpirationYear);
                    if (!match.Success)
                    {
                        expirationInvalidErr = Strings.ErrorInvalidCardExpiryDate;
                    }
                    else
                    {
                        // The year is rebuilt as 20YY, so "27" becomes 2027.
                        var expireYear = Convert.ToInt32("20" + this.PaymentMethodCommand.CardExpirationYear);
                        var expireMonth = Convert.ToInt32(this.PaymentMethodCommand.CardExpirationMonth);
                        // A card stays valid through the last day of its expiry month. For
                        // example, 02/24 gives 29 February 2024, so the card first fails on 1
                        // March 2024.
                        var lastDayOfExpireMonth = DateTime.DaysInMonth(expireYear, expireMonth);

                        var cardExpiryDate = new DateTime(expireYear, expireMonth, lastDayOfExpireMonth);

                        // Today's date without its time part, so a card whose expiry day is today
                        // still passes.
                        var currentDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                        if (cardExpiryDate < currentDate)
                        {
                            expirationInvalidErr = Strings.ErrorInvalidCardExpiryDate;
                        }
                    }
                }
                if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.CardSecurityCode))
                {
                    if (!_isEditing) lstReqError.Add(Strings.LabelTextSecurityCode);
                }
                else
                {
                    // The expected length is 4 for American Express and 3 for every other type,
                    // including an unknown type.
                    var digit = cardType.HasValue ? (cardType.Value == CardTypes.AmericanExpress ? 4 : 3) : 3;

                    // Together these two tests reject any length other than the expected one. "12"
                    // or "1234" fails for a three-character card, and "123" fails for American
                    // Express. The message is joined to any expiry error with " and ".
                    if (!(!string.IsNullOrWhiteSpace(this.PaymentMethodCommand.CardSecurityCode) && this.PaymentMethodCommand.CardSecurityCode.Length >= digit) || this.PaymentMethodCommand.CardSecurityCode.Length > digit)
                        expirationInvalidErr = expirationInvalidErr != string.Empty ? expirationInvalidErr + " and " + Strings.ErrorInvalidSecurityCode : Strings.ErrorInvalidSecurityCode;
                }
                if (lstReqError != null && lstReqError.Count > 0)
                {
                    string requiredFields = lstReqError.Count() > 1 ? string.Join(", ", lstReqError.Take(lstReqError.Count() - 1)) + " and " + lstReqError.Last() : lstReqError.FirstOrDefault();
                    errorMessage = string.Format(Strings.REQUIRD_FEILD_EXPERESSION, requiredFields);
                }
                if (!string.IsNullOrEmpty(expirationInvalidErr))
                {
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        errorMessage = string.Format("{0}\n{1}", errorMessage, expirationInvalidErr);
                    }
                    else
                    {
                        errorMessage = expirationInvalidErr;
                    }
                }
                // Uses the same address branching as ValidateBankingDetails: the full billing
                // check for a non-default address, otherwise the profile fields when no stored
                // billing exists.
                if (!this.PaymentMethodCommand.IsDefaultBillingAddress)
                {
                    string billingError = ValidateBillingAddress();
                    if (!string.IsNullOrEmpty(billingError))
                    {
                        if (string.IsNullOrWhiteSpace(errorMessage))
                        {
                            errorMessage = billingError;
                        }
                        else
                        {
                            errorMessage = string.Format("{0}\n{1}", errorMessage, billingError);
                        }
                    }
                }
                else if (!IsBillingInformationAvailable && IsDefaultBillingInformation)
                {
                    string profileError = ValidateProfileAddress();
                    if (!string.IsNullOrEmpty(profileError))
                    {
                        if (string.IsNullOrWhiteSpace(errorMessage))
                        {
                            errorMessage = profileError;
                        }
                        else
                        {
                            errorMessage = string.Format("{0}\n{1}", errorMessage, profileError);
                        }
                    }
                }
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    await Dialog.ShowInformationDialog(errorMessage);
                    return false;
                }
                // Reached only when no other message was built, so an invalid card number is
                // reported in a dialog of its own.
                if (!string.IsNullOrWhiteSpace(this.PaymentMethodCommand.CardNumber) && !CommonUtility.ValidateCreditCard(this.PaymentMethodCommand.CardNumber))
                {
                    await Dialog.ShowInformationDialog(String.Format("Invalid {0}.", Strings.LabelTextCardNumber));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This function checks the profile address information for required fields information.
        /// </summary>
        /// <returns>bool based on the input.</returns>
        private string ValidateProfileAddress()
        {
            // Checks only the address fields that a successful save copies to the profile. Returns
            // an empty string when all are present, otherwise the formatted list of missing
            // labels.
            List<string> lstReqError = new List<string>();
            string errorMessage = string.Empty;

            if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.ZipCode))
            {
                lstReqError.Add(Strings.LabelTextPostalCode);
            }

            if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.Address))
            {
                lstReqError.Add(Strings.LabelTextBillingAddress);
            }

            if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.City))
            {
                lstReqError.Add(Strings.LabelTextCity);
            }

            // The state is read from the picker rather than the form model's State text, because
            // both save methods overwrite State from SelectedState.
            if (this.SelectedState == null || string.IsNullOrWhiteSpace(this.SelectedState.Abbreviations))
            {
                lstReqError.Add(Strings.LabelTextState);
            }

            if (lstReqError != null && lstReqError.Count > 0)
            {
                errorMessage = lstReqError.Count() > 1 ? string.Join(", ", lstReqError.Take(lstReqError.Count() - 1)) + " and " + lstReqError.Last() : lstReqError.FirstOrDefault();
                errorMessage = string.Format(Strings.REQUIRD_FEILD_EXPERESSION, errorMessage);
            }

            return errorMessage;
        }

        /// <summary>
        /// This function checks the billing address information for required fields information.
        /// </summary>
        /// <returns>bool based on the input.</returns>
        private string ValidateBillingAddress()
        {
            // Missing fields are collected into one list. A badly formatted zip code, email or
            // phone instead returns at once with only that message, so format errors appear one at
            // a time and hide the required-field list.
            List<string> lstReqError = new List<string>();
            string errorMessage = string.Empty;
            string inputError = string.Empty;

            if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.FirstName))
            {
                lstReqError.Add(Strings.LabelTextFirstName);
            }
            if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.LastName))
            {
                lstReqError.Add(Strings.LabelTextLastName);
            }

            if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.Address))
            {
                lstReqError.Add(Strings.LabelTextBillingAddress);
            }

            if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.City))
            {
                lstReqError.Add(Strings.LabelTextCity);
            }

            if (this.SelectedState == null || string.IsNullOrWhiteSpace(this.SelectedState.Abbreviations))
            {
                lstReqError.Add(Strings.LabelTextState);
            }

            if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.ZipCode))
            {
                lstReqError.Add(Strings.LabelTextPostalCode);
            }
            else if (!(Regex.IsMatch(this.PaymentMethodCommand.ZipCode, @"^\d{5}$") || Regex.IsMatch(this.PaymentMethodCommand.ZipCode, @"\d{5}-\d{4}")))
            {
                // Accepts five digits such as 12345, or the 12345-6789 form.
                inputError = Strings.ErrorInvalidZipCode;
                return inputError;
            }
            if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.Email))
            {
                lstReqError.Add(Strings.LabelTextEmail);
            }
            else if (!(CommonUtility.IsValidEmail(this.PaymentMethodCommand.Email)))
            {
                inputError = Strings.ErrorInvalidEmailAddress;
                return inputError;
            }

            if (string.IsNullOrWhiteSpace(this.PaymentMethodCommand.Phone))
            {
                lstReqError.Add(Strings.LabelTextPhone);
            }
            else
            {
                //(XXX) XXX-XXXX.	// Var = (555) 555-5555
                Regex expression = new Regex(@"^\(?([0-9]{3})\)?[-. ]?([0-9]{3})[-. ]?([0-9]{4})$");
                // Parentheses and separators are optional, so 5555555555 and 555.555.5555 also
                // pass.
                if (!expression.IsMatch(this.PaymentMethodCommand.Phone))
                {
                    inputError = Strings.ErrorInvalidPhoneNumber;
                    return inputError;
                }
            }
            if (lstReqError != null && lstReqError.Count > 0)
            {
                errorMessage = lstReqError.Count() > 1 ? string.Join(", ", lstReqError.Take(lstReqError.Count() - 1)) + " and " + lstReqError.Last() : lstReqError.FirstOrDefault();
                errorMessage = string.Format(Strings.REQUIRD_FEILD_EXPERESSION, errorMessage);
            }

            return errorMessage;
        }

        /// <summary>
        /// Is default billing information
        /// </summary>
        private async Task UpdateBillingInformation()
        {
            try
            {
                // Toggles rather than sets, so each tap of the bound control switches between
                // using the default billing information and not.
                IsDefaultBillingInformation = !IsDefaultBillingInformation;
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync($"{Strings.ErrorMessageOopsSomethingWentWrong}", ex.StackTrace);
            }
        }


        /// <summary>
        /// Get bank name by routing number
        /// </summary>
        /// <param name="routingNumber">Can be string</param>
        private async Task GetBankNameByRoutingNumber(object routingNumber)
        {
            try
            {
                // Cleared first, so a blank input, a null response or an exception leaves BankName
                // empty, which ValidateBankingDetails reports as an invalid routing number.
                this.PaymentMethodCommand.BankName = string.Empty;
                // Only a non-blank string starts the lookup. Other parameter types are ignored.
                if (routingNumber != null && routingNumber is string && !string.IsNullOrWhiteSpace(routingNumber.ToString()))
                {
                    ShowAPIIndicator();

                    GetBankNameByRoutingNumberCommand command = new GetBankNameByRoutingNumberCommand();
                    command.RoutingNumber = routingNumber.ToString();
                    MobileApiRequestExecuter _fileTransferManager = new MobileApiRequestExecuter();
                    GetBankNameByRoutingNumberResponse result = await _fileTransferManager.GetBankNameByRoutingNumber(command);
                    HideAPIIndicator();

                    if (result != null)
                    {
                        GetBankNameByRoutingNumberResponse response = result;

                        // When the service flags a new routing number, the user is told and the
                        // entered routing number is replaced with the returned one. The bank name
                        // is stored in both cases.
                        if (response.Is_new_rout)
                        {
                            await Dialog.ShowInformationDialog(Strings.NewBankRoutingNumberFoundMessageHeader, String.Format(Strings.NewBankingRoutingNumberMessageText, response.Rout, response.Institution, response.Rout));
                            this.PaymentMethodCommand.RoutingNumber = response.Rout.ToString();
                        }
                        this.PaymentMethodCommand.BankName = response.Institution;
                    }
                }
            }
            catch (Exception ex)
            {
                this.HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync($"{Strings.ErrorMessageOopsSomethingWentWrong}", ex.StackTrace);
            }
        }

        /// <summary>
        /// Show the selected card tab for card information
        /// </summary>
        private void ShowCardTab()
        {
            // Switching tabs only changes visibility. Values already entered in the shared form
            // model are kept for both tabs.
            IsCardVisible = true;
        }

        /// <summary>
        /// Show the selected Banking tab for Banking information
        /// </summary>
        private void ShowBankingTab()
        {
            IsCardVisible = false;
        }

        /// <summary>
        /// Show the Saving account.
        /// </summary>
        private void ShowSavingAccount()
        {
            // Each radio pair is modelled by one flag, so choosing savings only clears
            // IsCheckingAccount.
            IsCheckingAccount = false;
        }

        /// <summary>
        /// Show the Checking account.
        /// </summary>
        private void ShowCheckingAccount()
        {
            IsCheckingAccount = true;
        }

        /// <summary>
        /// Show the Buisness account.
        /// </summary>
        private void ShowBuisnessAccount()
        {
            IsPersonalAccount = false;
        }

        /// <summary>
        /// Show the Personal account.
        /// </summary>
        private void ShowPersonalAccount()
        {
            IsPersonalAccount = true;
        }

        /// <summary>
        /// Show the CVV help popup.
        /// </summary>
        private async Task ShowCvvHelp()
        {
            try
            {
                // Pushed as an animated popup over the current page through the Rg.Plugins.Popup
                // navigation stack.
                await PopupNavigation.PushAsync(new CVVHelpView(), true);
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync($"{Strings.ErrorMessageOopsSomethingWentWrong}", ex.StackTrace);
            }
        }

        /// <summary>
        /// Show the API indicator.
        /// </summary>
        private void ShowAPIIndicator()
        {
            // IsBusy is the only busy state in this view model. The rounded button view models
            // copy it into IsButtonEnabled whenever they are read.
            IsBusy = true;
        }

        /// <summary>
        /// Hide the API indicator.
        /// </summary>
        private void HideAPIIndicator()
        {
            IsBusy = false;
        }
        #endregion
    }
}
