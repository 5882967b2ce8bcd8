/*
 * Drives a Xamarin.Forms accounts list: it loads the user's bill accounts from AccountRepository
 * into a bound read-only collection and keeps busy, refreshing and empty flags that the page binds
 * to. On appearance, ReloadAccounts calls GetAccounts, and when the list comes back empty with no
 * error message the user is sent to biller search. Tapping an account opens its details, and
 * paying builds a cart through the mobile API before opening payment-method selection. Other
 * account actions toggle paperless billing or turn autopay on or off after a confirmation dialog.
 * IsBusy is set before each API call and cleared afterwards or in the catch blocks. Autopay edit
 * pages are never pushed here; they are handed off as the sender of an "AutoPayRedirect" message.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Logic.Commands.Account;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Logic.Commands.Payment;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Logic.Models.Autopay;
using JalneTo.Logic.Models.Payment;
using JalneTo.Logic.Models.Profile;
using JalneTo.Logic.Repository;
using JalneTo.Resources;
using JalneTo.View.Accounts;
using JalneTo.View.Autopay;
using JalneTo.View.Payment;
using JalneTo.Api;
using JalneTo.Utility;
using static JalneTo.Utility.Dialog;
using SessionRepository;
using static SessionRepository.UserSessionRepository;
using JalneTo.Service;
using HttpServiceStack.Executer;

namespace JalneTo.ViewModel.Accounts
{
    /// <summary>
    /// Holds the INavigation passed in by its page, so every push and stack check in this class
    /// works on that page's navigation stack.
    /// </summary>
    public class AccountsViewModel : BaseViewModel
    {
        #region Private Members
        /// <summary>
        /// AddBill inspects this NavigationStack and OnPageAppeared inspects its ModalStack, so it
        /// must belong to the page that shows this list.
        /// </summary>
        private INavigation _navigation = null;
        /// <summary>
        /// GetAccounts sets this to null before each reload and then to the repository's
        /// collection, so it stays null while a load is running or after a load throws.
        /// </summary>
        ReadOnlyObservableCollection<UserAccountsModel> _userAccountList = null;
        private bool _isBusy = false;
        HttpRequestExecuter _accountsRequestExecuter = null;
        bool _isRefreshing = false;
        /// <summary>
        /// Source of account data: its ReloadAccounts fetches and returns an error message, and its
        /// GetAccounts returns the collection that gets displayed.
        /// </summary>
        readonly AccountRepository _accountRepository = null;
        bool _isEmpty = false;
        ProfileRepository _profileRepository = null;
        PaymentCommandInvoker _paymentInvoker = null;
        AutopayCommandInvoker _autopayCommandInvoker = null;
        AccountCommandInvoker _accountCommandInvoker = null;
        #endregion

        #region ICommand

        public ICommand OnPageAppearedCommand { get; private set; }
        public ICommand AddBillCommand { get; private set; }
        public ICommand AccountDetailsCommand { get; set; }
        public ICommand ShowNotificationsCommand { get; private set; }
        public ICommand PayNowCommand { get; set; }
        public ICommand RefreshAccountListcommand { get; set; }
        public ICommand ConfigureAutopayCommand { get; set; }
        public ICommand ConfigurePaperlessCommand { get; set; }

        #endregion


        #region Public Members
        /// <summary>
        /// Bound account list; null during a load or after a failed reload, otherwise the
        /// repository's collection.
        /// </summary>
        public ReadOnlyObservableCollection<UserAccountsModel> UserAccountList
        {
            get { return _userAccountList; }
            set { SetValue(ref _userAccountList, value); }
        }

        /// <summary>
        /// Set true when a load leaves UserAccountList null or empty; ReloadAccounts also requires
        /// that no error message came back, while RefreshAccountList does not.
        /// </summary>
        public bool IsEmpty
        {
            get { return _isEmpty; }
            set { SetValue(ref _isEmpty, value); }
        }

        /// <summary>
        /// Drives the API activity indicator through ShowAPIIndicator and HideAPIIndicator; the
        /// catch blocks clear it so a thrown call does not leave it on.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }

        /// <summary>
        /// Separate from IsBusy; only RefreshAccountList sets it, for the pull-to-refresh state.
        /// </summary>
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { SetValue(ref _isRefreshing, value); }
        }
        #endregion



        #region Constructor
        /// <summary>
        /// Repositories and request objects are created once per view model; nothing is loaded
        /// until OnPageAppearedCommand runs.
        /// </summary>
        public AccountsViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _accountRepository = new AccountRepository();
            _profileRepository = new ProfileRepository();
            _accountsRequestExecuter = new HttpRequestExecuter();
            _paymentInvoker = new PaymentCommandInvoker();
            _autopayCommandInvoker = new AutopayCommandInvoker();
            _accountCommandInvoker = new AccountCommandInvoker();

            // Command does not await the task returned by these lambdas, so each target method
            // catches its own exceptions and reports them through the generic error dialog.
            OnPageAppearedCommand = new Command(async (object obj) => await OnPageAppeared());
            AddBillCommand = new Command(async (object obj) => await AddBill(true));
            AccountDetailsCommand = new Command(async (object obj) => await ViewAccountDetails(obj));
            ShowNotificationsCommand = new Command(async (object obj) => await ShowNotifications());
            PayNowCommand = new Command(async (object obj) => await PayNow(obj));
            RefreshAccountListcommand = new Command(async (object obj) => await RefreshAccountList());
            ConfigureAutopayCommand = new Command(async (object obj) => await ConfigureAutopay(obj));
            ConfigurePaperlessCommand = new Command(async (object obj) => await ConfigurePaperless(obj));
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// OnPageAppeared
        /// Load the user accounts and payment history
        /// </summary>
        private async Task OnPageAppeared()
        {
            try
            {
                // Blocks on the session task through Result; with no current session the method
                // returns before subscribing or loading anything.
                if (UserSessionRepository.GetCurrentSession().Result == null)
                {
                    return;
                }

                // While any modal page is on the stack, nothing is loaded and no message
                // subscription is made.
                if (_navigation.ModalStack != null && _navigation.ModalStack.Count > 0)
                {
                    return;
                }

                // One-shot handler: the first "AddAccounts" string message opens biller search in
                // add mode and then removes the subscription. AddBill is not awaited here, but it
                // catches its own errors. The subscription is made again on each appearance that
                // passes the checks above.
                MessagingCenter.Subscribe<string>(this, "AddAccounts", sender =>
                {
                    AddBill(true);
                    MessagingCenter.Unsubscribe<string>(this, "AddAccounts");
                });

                // The indicator is cleared inside ReloadAccounts once GetAccounts returns, or in
                // the catch below if anything throws.
                ShowAPIIndicator();
                await ReloadAccounts();
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await JalneTo.Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Loads the accounts and decides what the page shows. Example: the repository returns an
        /// empty collection and a blank error, so IsEmpty becomes true and SearchBillersView is
        /// pushed with isAdd false. An empty list with error text instead leaves IsEmpty false and
        /// shows that text in an information dialog.
        /// </summary>
        private async Task ReloadAccounts()
        {
            IsEmpty = false;

            string errorMessage = await GetAccounts();

            // Cleared before the empty-list navigation and the error dialog below, so neither
            // appears with the indicator still on.
            HideAPIIndicator();
            if ((UserAccountList == null || UserAccountList.Count == 0) && string.IsNullOrWhiteSpace(errorMessage))
            {
                IsEmpty = true;

                // Passes false, unlike the add command and the AddAccounts message, which both
                // pass true.
                await AddBill(false);
            }
            else
            {
                IsEmpty = false;
            }

            //show error message
            if (!string.IsNullOrEmpty(errorMessage))
            {
                await JalneTo.Utility.Dialog.ShowInformationDialog(errorMessage);
            }
        }

        /// <summary>
        /// Only UserAccountsModel arguments are handled; null or any other type does nothing.
        /// </summary>
        private async Task ViewAccountDetails(object selectedItem)
        {
            try
            {
                if (selectedItem != null &&
                    selectedItem is UserAccountsModel)
                {
                    var accountDetails = (UserAccountsModel)selectedItem;

                    // Details are limited to accounts whose ConfPaymentType equals
                    // Strings.CompaireWordUtility; any other account gets an explanatory alert
                    // instead.
                    if (accountDetails.ConfPaymentType != Strings.CompaireWordUtility)
                    {
                        await Application.Current.MainPage.DisplayAlert(string.Empty, Strings.AddAccountBillTypePaymentNonUtilityMessage, Strings.DialogButtonTextOk);
                        return;
                    }

                    // A missing EbillId becomes 0, and 0 means no page is pushed, so tapping an
                    // account with a null EbillId has no visible effect.
                    long ebill_id = (accountDetails.EbillId == null) ? 0 : accountDetails.EbillId.Value;

                    if (ebill_id  != 0)
                    {
                        await _navigation.PushAsync(new AccountDetailsView(ebill_id, accountDetails.AccountId, accountDetails));
                    }
                }
            }
            catch (Exception ex)
            {
                await JalneTo.Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Pushes SearchBillersView unless it is already the top page, which stops the empty-list
        /// path and the AddAccounts message from stacking two copies. Example: with the accounts
        /// page alone on the stack it pushes; with SearchBillersView on top it does nothing.
        /// </summary>
        private async Task AddBill(bool isAdd)
        {
            try
            {
                if (_navigation.NavigationStack.Count == 0)
                {
                    await _navigation.PushAsync(new SearchBillersView(isAdd));
                }
                else if (_navigation.NavigationStack.Count > 0 && _navigation.NavigationStack.Last().GetType() != typeof(SearchBillersView))
                {
                    await _navigation.PushAsync(new SearchBillersView(isAdd));
                }
            }
            catch (Exception ex)
            {
                await JalneTo.Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private void ShowAPIIndicator()
        {
           IsBusy = true;
        }

        private void HideAPIIndicator()
        {
            IsBusy = false;
        }

        /// <summary>
        /// Pushes the notifications page; any exception from the push is shown in the generic error
        /// dialog.
        /// </summary>
        private async Task ShowNotifications()
        {
            try
            {
                await _navigation.PushAsync(new AccountsNotificationView());
            }
            catch (Exception ex)
            {
                await JalneTo.Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Entry to payment: the account must pass the same utility-type check as
        /// ViewAccountDetails and must not be in collections. An account in collections gets
        /// IsInCollectionMessage instead of a cart.
        /// </summary>
        private async Task PayNow(object selectedAccount)
        {
            try
            {
                if (selectedAccount != null &&
                    selectedAccount is UserAccountsModel)
                {
                    var accountDetails = selectedAccount as UserAccountsModel;
                    if (accountDetails.ConfPaymentType != Strings.CompaireWordUtility)
                    {
                        await Application.Current.MainPage.DisplayAlert(string.Empty, Strings.AddAccountBillTypePaymentNonUtilityMessage, Strings.DialogButtonTextOk);
                        return;
                    }

                    if (accountDetails != null && !accountDetails.IsInCollections)
                    {
                        await BuildCart(accountDetails);
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert(string.Empty, JalneTo.Resources.Strings.IsInCollectionMessage, Strings.DialogButtonTextOk);
                    }
                }
            }
            catch (Exception ex)
            {
                await JalneTo.Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Asks the mobile API to build a cart for the account's number, conf id and entity id. On
        /// a non-null result it opens payment-method selection with a ConfirmCartCommand that
        /// merges account fields with server values: amount, whether it is editable, fee disclosure
        /// and the wallet availability flags.
        /// </summary>
        private async Task BuildCart(UserAccountsModel accountDetails)
        {
            try
            {
                ShowAPIIndicator();
                MobileApiRequestExecuter _mobileAPIService = new MobileApiRequestExecuter();
                var result = await _mobileAPIService.BuildCart(new BuildCartCommand
                {
                    AccountNumber = accountDetails.AccountNum,
                    ConfId = accountDetails.ConfPaymentTypeId,
                    EntityId = accountDetails.EntityId
                });
                // Cleared as soon as the call returns, so a null result leaves the page idle with
                // no message.
                HideAPIIndicator();
                if (result != null)
                {
                    var resultData = result;
                    ConfirmCartCommand confirmCart = new ConfirmCartCommand();
                    confirmCart.AccountNumber = accountDetails.AccountNum;
                    confirmCart.ServiceAddress = accountDetails.ServiceAddress;
                    confirmCart.ConfId = accountDetails.ConfPaymentTypeId;
                    confirmCart.EntityId = accountDetails.EntityId;
                    confirmCart.IsEntityDueUponReceipt = accountDetails.IsEntityDueUponReceipt;
                    confirmCart.IsController = accountDetails.IsController;
                    confirmCart.IsAmountEditable = resultData.CanEditAmount;
                    confirmCart.Amount = resultData.Amount;
                    confirmCart.EntityName = accountDetails.EntityName;
                    confirmCart.PhoneNumber = accountDetails.PhoneNumber;
                    confirmCart.FeeDisclosure = resultData.FeeDisclosure;
                    confirmCart.Is_Applepay_Available = resultData.Is_Applepay_Available;
                    confirmCart.Is_GooglePay_Available = resultData.Is_GooglePay_Available;
                    var navigatPage = new SelectPaymentMethodsView(confirmCart);
                    await _navigation.PushAsync(navigatPage);
                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await JalneTo.Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Pull-to-refresh path: unlike ReloadAccounts it discards the error message from
        /// GetAccounts and never opens biller search. An empty result only sets IsEmpty, even when
        /// the load reported an error.
        /// </summary>
        private async Task RefreshAccountList()
        {
            try
            {
                IsEmpty = false;
                IsRefreshing = true;

                await GetAccounts();

                IsRefreshing = false;
                if (UserAccountList == null || UserAccountList.Count == 0)
                {
                    IsEmpty = true;
                }
            }
            catch (Exception ex)
            {
                IsRefreshing = false;
                await JalneTo.Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Clears the bound list, waits for the repository reload, then binds the repository's
        /// collection and returns the reload's error text. DisableAutopay also calls it after a
        /// successful disable so the list reflects the change.
        /// </summary>
        private async Task<string> GetAccounts()
        {
            UserAccountList = null;

            //get Accounts
            string errorMessage = await _accountRepository.ReloadAccounts();
            // Read only after the reload has completed.
            ReadOnlyObservableCollection<UserAccountsModel> userAccountList = _accountRepository.GetAccounts();

            UserAccountList = userAccountList;

            return errorMessage;
        }

        /// <summary>
        /// ConfigurePaperless
        /// </summary>
        /// <param name="data">UserAccountsModel</param>
        /// <returns></returns>
        private async Task ConfigurePaperless(object data)
        {
            try
            {
                // Any argument other than a UserAccountsModel is ignored. The catch also clears
                // IsBusy because EnablePaperless sets it before its API call.
                if (data is UserAccountsModel)
                {
                    await EnablePaperless((UserAccountsModel)data);
                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await JalneTo.Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// ConfigureAutopay
        /// </summary>
        /// <param name="data">UserAccountsModel</param>
        /// <returns></returns>
        private async Task ConfigureAutopay(object data)
        {
            try
            {
                if (data is UserAccountsModel)
                {
                    var accountDetails = data as UserAccountsModel;
                    // The choice depends on autopay state. With id 12 and active true,
                    // DisableAutopay runs; with id 12 and active false, EnableAutopay runs. A null
                    // or non-positive AutoPayAPMasterId does nothing.
                    if (accountDetails != null  && accountDetails.AutoPayAPMasterId != null && accountDetails.AutoPayAPMasterId > 0 && accountDetails.AutoPayIsActive)
                    {
                        await DisableAutopay(accountDetails);
                    }
                    else if (accountDetails != null && accountDetails.AutoPayAPMasterId != null && accountDetails.AutoPayAPMasterId > 0 && !accountDetails.AutoPayIsActive)
                    {
                        await EnableAutopay(accountDetails);
                    }
                   
                }
            }
            catch (Exception ex)
            {
                // An exception from the API calls inside DisableAutopay or EnableAutopay skips
                // their own HideAPIIndicator, so the indicator is cleared here.
                HideAPIIndicator();
                await JalneTo.Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// SetupAutopay
        /// </summary>
        /// <param name="accountDetails"></param>
        /// <returns></returns>
        private async Task SetupAutopay(UserAccountsModel accountDetails)
        {
            // Only controllers get a page built here; other users see
            // ErrorMessageActivityNotSupport and the method returns.
            if (!accountDetails.IsController)
            {
                await JalneTo.Utility.Dialog.ShowInformationDialog(Strings.ErrorMessageActivityNotSupport);
                return;
            }
            // The command carries the account's identity fields and, when one exists, its autopay
            // id.
            SaveAutopayCommand saveAutopayCommand = new SaveAutopayCommand();
            saveAutopayCommand.AccountNumber = accountDetails.AccountNum;
            saveAutopayCommand.ConfId = accountDetails.ConfPaymentTypeId;
            saveAutopayCommand.EntityId = accountDetails.EntityId;
            saveAutopayCommand.IsEntityDueUponReceipt = accountDetails.IsEntityDueUponReceipt;
            if (accountDetails.AutoPayAPMasterId != null) saveAutopayCommand.AutopayId = accountDetails.AutoPayAPMasterId.Value;

            ShowAPIIndicator();
            //fetch profile detail
            ProfileModel profileData = _profileRepository.GetProfileDetails();
            await _profileRepository.ReloadProfileDetails();
            HideAPIIndicator();
            // The email is copied only when the profile has a non-blank one; otherwise the
            // command's Email is left unset.
            if (profileData != null && !string.IsNullOrWhiteSpace(profileData.Email))
            {
                saveAutopayCommand.Email = profileData.Email;
            }

            var navigatPage = new AddAutopayPaymentMethodsView(saveAutopayCommand, true);
            // The page is only constructed and sent as the sender of an "AutoPayRedirect" message;
            // this view model does not navigate to it.
            MessagingCenter.Send<ContentPage>(navigatPage, "AutoPayRedirect");
        }

        /// <summary>
        /// DisableAutopay
        /// </summary>
        /// <param name="accountDetails"></param>
        /// <returns></returns>
        private async Task DisableAutopay(UserAccountsModel accountDetails)
        {
            // Confirmation comes before the controller check, so a non-controller answering Yes
            // then sees the not-supported dialog.
            bool userResult = await Application.Current.MainPage.DisplayAlert(
                        "",
                        Strings.MessageTextAreYouSureWantToDisableThisAutopay,
                        Strings.DialogButtonTextYes,
                        Strings.DialogButtonTextNo);

            if (userResult)
            {
                if (!accountDetails.IsController)
                {
                    await JalneTo.Utility.Dialog.ShowInformationDialog(Strings.ErrorMessageActivityNotSupport);
                    return;
                }
                ShowAPIIndicator();
                DisableAutopayCommand disableAutopayCommand = new DisableAutopayCommand();
                // Value relies on ConfigureAutopay having already checked that the id is non-null
                // and positive.
                disableAutopayCommand.AutopayId = accountDetails.AutoPayAPMasterId.Value;

                bool result = await new MobileApiRequestExecuter().DisableAutopay(disableAutopayCommand);
                // On success the accounts are reloaded before the success message is shown. A
                // false result shows nothing and only clears the indicator.
                if (result)
                {
                    //refresh accounts data after disabling autopay.
                    await GetAccounts();

                    // show success msg
                    await JalneTo.Utility.Dialog.ShowInformationDialog(Strings.MessageTextAutoPayDisabledSuccessfully);
                }
                HideAPIIndicator();
            }
        }
        /// <summary>
        /// Flips Paperless first so the flag holds the requested state, and picks the activation or
        /// deactivation prompt from it. It sends that state on Yes and flips it back on No or on a
        /// false result. Example: true becomes false, the deactivation prompt shows, Yes sends
        /// false, and a false reply restores true.
        /// </summary>
        private async Task EnablePaperless(UserAccountsModel accountDetails)
        {
            bool userResult = true;

            //init - swap state before confirmation
            accountDetails.Paperless = !accountDetails.Paperless; 
           
            if (!accountDetails.Paperless) //swap
                userResult =await Application.Current.MainPage.DisplayAlert(
                Strings.PopupHeaderPaperlessDeactivation,
                Strings.MessageTextAreYouSureDisablePaperless,
                Strings.DialogButtonTextYes,
                Strings.DialogButtonTextNo);
            else
                userResult =await Application.Current.MainPage.DisplayAlert(
                Strings.PopupHeaderPaperlessActivation,
                Strings.MessageTextAreYouSureEnablePaperless,
                Strings.DialogButtonTextYes,
                Strings.DialogButtonTextNo);
            //get confirmation

            if (userResult)
            {
                ShowAPIIndicator();
                EnablePaperlessCommand enablePaperlessCommand = new EnablePaperlessCommand();
                enablePaperlessCommand.AccountId = accountDetails.AccountId;
                // This is the already-flipped value, that is, the state being requested.
                enablePaperlessCommand.Paperless = accountDetails.Paperless;

                bool result = await new MobileApiRequestExecuter().EnableDisablePaperless(enablePaperlessCommand);
                if (result)
                {
                    // show success msg
                    await JalneTo.Utility.Dialog.ShowInformationDialog(Strings.MessageTextYourChangesSavedSuccessfully);

                }
                else {
                    //revert state if call failed;
                    accountDetails.Paperless = !accountDetails.Paperless;
                }
                HideAPIIndicator();
            }
            else {
                //revert state
                accountDetails.Paperless = !accountDetails.Paperless;
            }
        }

        /// <summary>
        /// EditAutoPay
        /// </summary>
        /// <param name="accountDetails"></param>
        /// <returns></returns>
        private async Task EditAutoPay(UserAccountsModel accountDetails)
        {

            // Fetches the stored autopay by AutoPayAPMasterId and rebuilds a SaveAutopayCommand
            // from it. The autopay page then opens prefilled with the server's schedule, amounts,
            // notification flags and wallets, plus the account's identity fields.
            GetAutopayByIdCommand getAutopayByIdCommand = new GetAutopayByIdCommand();
            getAutopayByIdCommand.AutopayId = accountDetails.AutoPayAPMasterId.Value;
            var commandResult = await new MobileApiRequestExecuter().GetAutopayById(getAutopayByIdCommand);
            // Clears the indicator that EnableAutopay set; EnableAutopay clears it again after
            // this method returns.
            HideAPIIndicator();
            if (commandResult != null)
            {

                GetAutoPayResponseModel getAutopayResponse = commandResult;
                if (getAutopayResponse != null)
                {
                    //bind saveAutopayCommand model
                    SaveAutopayCommand saveAutopayCommand = new SaveAutopayCommand();
                    saveAutopayCommand.AutopayId = getAutopayResponse.AutopayId;
                    saveAutopayCommand.DayOfMonth = getAutopayResponse.DayOfMonth;
                    saveAutopayCommand.DaysBeforeDueDate = getAutopayResponse.DaysBeforeDueDate;
                    saveAutopayCommand.Email = getAutopayResponse.Email;
                    saveAutopayCommand.Email2 = getAutopayResponse.Email2;
                    // Amounts are stored on the command as strings through Convert.ToString.
                    saveAutopayCommand.MaxPayAmount = Convert.ToString(getAutopayResponse.MaxPayAmount);
                    saveAutopayCommand.NotifyDisable = getAutopayResponse.NotifyDisable;
                    saveAutopayCommand.NotifyEnable = getAutopayResponse.NotifyEnable;
                    saveAutopayCommand.NotifyPayment = getAutopayResponse.NotifyPayment;
                    saveAutopayCommand.NotifyPaymentError = getAutopayResponse.NotifyPaymentError;
                    saveAutopayCommand.NotifySchedule = getAutopayResponse.NotifySchedule;
                    saveAutopayCommand.PayAmount = Convert.ToString(getAutopayResponse.PayAmount);
                    // A missing primary or secondary wallet is sent as wallet id 0.
                    saveAutopayCommand.PrimaryWalletId = (getAutopayResponse.PrimaryWallet != null) ? getAutopayResponse.PrimaryWallet.WalletId : 0;
                    saveAutopayCommand.RunPeriod = getAutopayResponse.RunPeriod;
                    saveAutopayCommand.SecondaryWalletId = (getAutopayResponse.SecondaryWallet != null) ? getAutopayResponse.SecondaryWallet.WalletId : 0;
                    saveAutopayCommand.EntityId = accountDetails.EntityId;
                    saveAutopayCommand.ConfId = accountDetails.ConfPaymentTypeId;
                    saveAutopayCommand.AccountNumber = accountDetails.AccountNum;
                    saveAutopayCommand.IsEntityDueUponReceipt = accountDetails.IsEntityDueUponReceipt;
                    saveAutopayCommand.EndAutoPayDate = getAutopayResponse.End_Date;
                    saveAutopayCommand.IsActive = false;
                    var navigatPage = new AddAutopayPaymentMethodsView(saveAutopayCommand, true);
                    // Same hand-off as in SetupAutopay: the prefilled page is sent as the
                    // "AutoPayRedirect" message rather than pushed.
                    MessagingCenter.Send<ContentPage>(navigatPage, "AutoPayRedirect");
                }
            }
        }

        /// <summary>
        /// EnableAutopay
        /// </summary>
        /// <param name="accountDetails"></param>
        /// <returns></returns>
        private async Task EnableAutopay(UserAccountsModel accountDetails)
        {
            // Order is confirmation, then the controller check, then EditAutoPay with the busy
            // indicator on; answering No leaves everything unchanged.
            bool userResult = await Application.Current.MainPage.DisplayAlert(
                        "",
                        Strings.MessageTextAreYouSureWantToEnableThisAutopay,
                        Strings.DialogButtonTextYes,
                        Strings.DialogButtonTextNo);
            if (userResult)
            {
                if (!accountDetails.IsController)
                {
                    await JalneTo.Utility.Dialog.ShowInformationDialog(Strings.ErrorMessageActivityNotSupport);
                    return;
                }
                ShowAPIIndicator();
                await EditAutoPay(accountDetails);
                HideAPIIndicator();
            }
        }
        #endregion
    }
}
