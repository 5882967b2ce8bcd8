/*
 * Drives the autopay list page. Rows come from the autopays repository and are shown through a
 * read-only observable list, with busy, refreshing and empty flags for the view. Bound commands
 * handle refresh, setup, edit, reschedule and enable or disable, each working on the tapped
 * AutopayListingModel row. Setup and edit rows the user does not control first go through a
 * takeover popup, whose message handler sets IsTakeOver and then calls CallSaveAutoPay.
 * CallSaveAutoPay reads that flag, so Setup and Edit must reset it before anything else runs.
 * Enable checks the primary card's expiry and the server's error text, and can send the user back
 * into the setup flow.
 */
using Rg.Plugins.Popup.Services;
using SessionRepository;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Logic.Commands;
using JalneTo.Logic.Commands.Account;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Logic.Commands.Payment;
using JalneTo.Logic.Models.Autopay;
using JalneTo.Logic.Repository;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.AutoPay;
using JalneTo.View.Autopay;
using JalneTo.View.UserPopups;
using JalneTo.ViewModel.AutoPay;

namespace JalneTo.ViewModel.Autopay
{
    /// <summary>
    /// Each command takes the tapped row as its parameter. Every handler catches its own exceptions
    /// and shows a generic error dialog, so no exception escapes a command.
    /// </summary>
    public class AutopayViewModel : BaseViewModel
    {
        #region Declartions
        /// <summary>
        /// Set true only by the takeover popup's OK handler, and reset to false at the start of
        /// SetupAutopay and EditAutopay. CallSaveAutoPay reads it to decide whether the
        /// AccountTakeOver request must succeed before the save page opens.
        /// </summary>
        private bool _isTakeOver;
        INavigation _navigation = null;
        bool _isBusy = false;
        bool _isEmpty = false;
        /// <summary>
        /// Holds the autopay rows. GetAutopays takes its collection and error text from here.
        /// </summary>
        readonly AutopaysRepository _autopaysRepository = null;
        ReadOnlyObservableCollection<AutopayListingModel> _userAutopaysList = null;
        readonly AutopayCommandInvoker _autopayCommandInvoker = null;
        bool _isRefreshing = false;
        /// <summary>
        /// Read only in the setup branch of CallSaveAutoPay, to prefill the email on a new autopay.
        /// </summary>
        ProfileRepository _profileRepository = null;

        #endregion

        #region Contructor
        /// <summary>
        /// The navigation given here is used to push every follow-up page and to check for open
        /// modal pages before loading.
        /// </summary>
        public AutopayViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _autopaysRepository = new AutopaysRepository();
            _autopayCommandInvoker = new AutopayCommandInvoker();
            _profileRepository = new ProfileRepository();

            // Each lambda awaits its handler. Every handler has its own try/catch or is only
            // reached through one that does.
            OnPageAppearedCommand = new Command(async (obj) => { await OnPageAppeared(); });
            RefreshAutopaysListcommand = new Command(async (obj) => { await RefreshAutopayList(); });
            EditAutopayCommand = new Command(async (obj) => await EditAutopay(obj));
            RescheduleAutopayCommand = new Command(async (obj) => await RescheduleAutopay(obj));
            SetupAutopayCommand = new Command(async (obj) => await SetupAutopay(obj));
            ConfigureAutopayCommand = new Command(async (obj) => await ConfigureAutopay(obj));


            // The subscription has no matching unsubscribe in this class, so it stays active after
            // the page closes and pushes a page sent under this key onto this navigation stack
            // unless the tab's root page has pushed it already.
            MessagingCenter.Subscribe<ContentPage>(this, "AutoChildRedirect", (sender) =>
            {
                if (sender.Parent == null)
                    _navigation.PushAsync(sender);
            });
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The view runs this when the page appears. It triggers the first load and any later
        /// reloads.
        /// </summary>
        public ICommand OnPageAppearedCommand { get; private set; }

        public ICommand RefreshAutopaysListcommand { get; set; }

        public ICommand EditAutopayCommand { get; private set; }

        public ICommand RescheduleAutopayCommand { get; private set; }

        public ICommand SetupAutopayCommand { get; private set; }

        public ICommand ConfigureAutopayCommand { get; private set; }

        public bool IsTakeOver
        {
            get
            {
                return _isTakeOver;
            }
            set
            {
                SetValue(ref _isTakeOver, value);
            }
        }
        /// <summary>
        /// The page's activity indicator. It is set only through ShowAPIIndicator and
        /// HideAPIIndicator, and several paths hide it more than once on the way out.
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
        /// True when the last load left the list null or with zero rows. GetAutopaysDetails clears
        /// it before loading so the empty state does not show during the request.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return _isEmpty;
            }
            set
            {
                SetValue(ref _isEmpty, value);
            }
        }


        /// <summary>
        /// Set to null at the start of each reload and set again once the reload has finished.
        /// </summary>
        public ReadOnlyObservableCollection<AutopayListingModel> UserAutopaysList
        {
            get
            {
                return _userAutopaysList;
            }
            set
            {
                SetValue(ref _userAutopaysList, value);
            }
        }

        /// <summary>
        /// Pull-to-refresh flag. It is kept apart from IsBusy so a refresh does not show the
        /// full-page indicator.
        /// </summary>
        public bool IsRefreshing
        {
            get
            {
                return _isRefreshing;
            }
            set
            {
                SetValue(ref _isRefreshing, value);
            }
        }

        #endregion


        #region Private/Protected members

        /// <summary>
        /// Loads only when a user session exists and no modal page sits on this navigation. When a
        /// modal page is open, the load is skipped.
        /// </summary>
        async Task OnPageAppeared()
        {
            try
            {
                var session = UserSessionRepository.GetCurrentSession();

                if (session != null && (_navigation.ModalStack == null || _navigation.ModalStack.Count == 0))
                {
                    await GetAutopaysDetails();
                }


            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Uses IsBusy for its progress display. A failed load is reported by the repository as
        /// text, which is shown as an information dialog, not thrown.
        /// </summary>
        async Task GetAutopaysDetails()
        {
            ShowAPIIndicator();
            IsEmpty = false;
            // The indicator is shown before this check. If the repository is already loading,
            // it is hidden again without a reload.
            if (!_autopaysRepository.IsLoading)
            {
                var errorMessage = await GetAutopays();

                HideAPIIndicator();

                // Examples: a null list gives true, 0 rows gives true, and 3 rows gives false.
                IsEmpty = UserAutopaysList == null || UserAutopaysList.Count <= 0;
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    await Dialog.ShowInformationDialog(errorMessage);
                }

            }
            else
            {
                HideAPIIndicator();
            }
        }



        /// <summary>
        /// Unlike GetAutopaysDetails, this path does not check the repository's IsLoading flag. It
        /// does not show the returned error text either; only exceptions reach a dialog.
        /// </summary>
        async Task RefreshAutopayList()
        {
            try
            {
                IsRefreshing = true;

                await GetAutopays();

                IsRefreshing = false;

                // Empty is recomputed after every refresh, so a list that drops to 0 rows shows
                // the empty state.
                if (UserAutopaysList == null || UserAutopaysList.Count == 0)
                {
                    IsEmpty = true;
                }
                else
                {
                    IsEmpty = false;
                }
            }
            catch (Exception ex)
            {
                IsRefreshing = false;

                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// The collection is taken before the reload is awaited and assigned to UserAutopaysList
        /// only afterwards. Because the property goes from null back to the collection, the view
        /// gets a change notice once the reload is done. The repository's error text is returned
        /// for the caller to show or ignore.
        /// </summary>
        async Task<string> GetAutopays()
        {
            UserAutopaysList = null;
            var list = _autopaysRepository.GetAutopays();
            var errorMessage = await _autopaysRepository.ReloadAutopays();
            UserAutopaysList = list;

            return errorMessage;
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
        /// Input that is not an AutopayListingModel is ignored. ConfigureAutopay also reaches this
        /// for rows with ApMasterId 0, and EnableAutopay reaches it when the card has expired or
        /// wallets are missing. IsTakeOver is reset first so a takeover confirmed for an earlier
        /// row does not resend the takeover request.
        /// </summary>
        async Task SetupAutopay(object data)
        {

            try
            {

                IsTakeOver = false;
                if (data is AutopayListingModel)
                {

                    var accountDetails = data as AutopayListingModel;

                    if (accountDetails != null)
                    {

                        // A row the user does not control asks for takeover confirmation before
                        // anything else. The popup must confirm before any save flow runs.
                        if (accountDetails.IsController == false)
                        {
                            // This returns right after showing the popup, and its value is null.
                            // The save flow goes on later from the popup's message handler, and
                            // only if the user confirms.
                            AccountTakeOverCommand command = await AccountTakeOverPopUp(accountDetails, true, data);

                        }
                        else
                        {
                            // CallSaveAutoPay is async void, so it is not awaited. Its errors are
                            // caught and shown inside it.
                            CallSaveAutoPay(true, data);
                        }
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
        /// Shows the indicator at once, and the finally block hides it when this method returns.
        /// The takeover popup is used only for rows the user does not control that have an
        /// ApMasterId. The indicator is hidden before the popup so it does not cover it.
        /// </summary>
        async Task EditAutopay(object data)
        {
            try
            {

                IsTakeOver = false;
                ShowAPIIndicator();
                if (data is AutopayListingModel)
                {

                    var autopayDetails = data as AutopayListingModel;

                    if (autopayDetails != null)
                    {
                        GetAutopayByIdCommand getAutopayByIdCommand = new GetAutopayByIdCommand();
                        getAutopayByIdCommand.AutopayId = autopayDetails.ApMasterId.Value;


                        if (autopayDetails.IsController == false && autopayDetails.ApMasterId != null)
                        {
                            HideAPIIndicator();
                            AccountTakeOverCommand command = await AccountTakeOverPopUp(autopayDetails, false, data);
                        }
                        else
                        {
                            // With false, CallSaveAutoPay builds the edit command from the
                            // server's copy of the autopay, not from the list row.
                            CallSaveAutoPay(false, data);
                        }



                    }

                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();

                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
            finally
            {
                HideAPIIndicator();

            }
        }
        /// <summary>
        /// p_isSet true means setup, with the command built mostly from the list row. False means
        /// edit, with the command built from the GetAutopayById result. The steps run in this
        /// order: an optional takeover request, a fetch of the existing autopay when the row has an
        /// id, building a SaveAutopayCommand, and pushing ScheduledViewNew. The
        /// accountTakeOverCommand is used only when IsTakeOver is true.
        /// </summary>
        private async void CallSaveAutoPay(bool p_isSet, object data, AccountTakeOverCommand accountTakeOverCommand = null)
        {
            try
            {
                // When a takeover was confirmed, the AccountTakeOver call must return true before
                // any autopay data is fetched. On false, a generic error is shown and nothing else
                // runs.
                if (IsTakeOver)
                {
                    ShowAPIIndicator();

                    var resultTakeOver = await new MobileApiRequestExecuter().AccountTakeOver(accountTakeOverCommand);
                    HideAPIIndicator();
                    if (!resultTakeOver)
                    {
                        HideAPIIndicator();
                        await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, string.Empty);
                        return;
                    }
                }

                ShowAPIIndicator();


                AutopayListingModel autopayDetails = null;


                GetAutoPayResponseModel commandResult = null;
                // commandResult stays null when the row has no ApMasterId, for example on a first
                // setup.
                if (data != null)
                {
                    autopayDetails = data as AutopayListingModel;
                    if (autopayDetails.ApMasterId != null)
                    {

                        GetAutopayByIdCommand getAutopayByIdCommand = new GetAutopayByIdCommand();
                        getAutopayByIdCommand.AutopayId = autopayDetails.ApMasterId.Value;

                        commandResult = await new MobileApiRequestExecuter().GetAutopayById(getAutopayByIdCommand);
                    }
                }


                // Setup branch. A missing server record is allowed here; only Inactive_Reason
                // depends on it.
                if (p_isSet)
                {

                    AutopayListingModel accountDetails = data as AutopayListingModel;
                    SaveAutopayCommand saveAutopayCommand = new SaveAutopayCommand();
                    if (accountDetails.ApMasterId != null)
                        saveAutopayCommand.AutopayId = accountDetails.ApMasterId.Value;
                    saveAutopayCommand.AccountNumber = accountDetails.AccountNumber;
                    saveAutopayCommand.ConfId = accountDetails.ConfId;
                    saveAutopayCommand.EntityId = accountDetails.EntityId;
                    saveAutopayCommand.IsEntityDueUponReceipt = accountDetails.IsEntityDueUponReceipt;
                    saveAutopayCommand.FeeDisclosure = accountDetails.FeeDisclosure;
                    // A new setup starts with no end date. The edit branch copies End_Date from
                    // the server instead.
                    saveAutopayCommand.EndAutoPayDate = null;
                    if (commandResult != null)
                        saveAutopayCommand.Inactive_Reason = commandResult.Inactive_Reason;
                    // autopayDetails is the same row as accountDetails, cast a second time above.
                    saveAutopayCommand.IsActive = autopayDetails.IsActive;

                    ShowAPIIndicator();
                    // The profile object is taken before ReloadProfileDetails is awaited and read
                    // afterwards. Its email is copied only when it has non-whitespace text;
                    // otherwise the command's Email is left untouched.
                    var profileData = _profileRepository.GetProfileDetails();
                    await _profileRepository.ReloadProfileDetails();
                    HideAPIIndicator();
                    if (profileData != null && !string.IsNullOrWhiteSpace(profileData.Email))
                    {
                        saveAutopayCommand.Email = profileData.Email;
                    }

                    await _navigation.PushAsync(new ScheduledViewNew(saveAutopayCommand));
                }
                else
                {
                    // Edit branch. Without a server record, nothing is pushed and the user stays
                    // on the list.
                    HideAPIIndicator();

                    if (commandResult != null)
                    {

                        GetAutoPayResponseModel getAutopayResponse = commandResult;



                        if (getAutopayResponse != null)
                        {
                            SaveAutopayCommand saveAutopayCommand = new SaveAutopayCommand();
                            saveAutopayCommand.AutopayId = getAutopayResponse.AutopayId;
                            saveAutopayCommand.DayOfMonth = getAutopayResponse.DayOfMonth;
                            saveAutopayCommand.DaysBeforeDueDate = getAutopayResponse.DaysBeforeDueDate;
                            saveAutopayCommand.Email = getAutopayResponse.Email;
                            saveAutopayCommand.Email2 = getAutopayResponse.Email2;
                            // Convert.ToString formats the amounts with the current culture, and a
                            // null value becomes an empty string.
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
                            // Account identity and active state come from the list row. Schedule,
                            // amounts, notifications, end date and inactive reason come from the
                            // server record.
                            saveAutopayCommand.EntityId = autopayDetails.EntityId;
                            saveAutopayCommand.ConfId = autopayDetails.ConfId;
                            saveAutopayCommand.AccountNumber = autopayDetails.AccountNumber;
                            saveAutopayCommand.IsEntityDueUponReceipt = autopayDetails.IsEntityDueUponReceipt;
                            saveAutopayCommand.FeeDisclosure = autopayDetails.FeeDisclosure;
                            saveAutopayCommand.EndAutoPayDate = getAutopayResponse.End_Date;
                            saveAutopayCommand.Inactive_Reason = getAutopayResponse.Inactive_Reason;
                            saveAutopayCommand.IsActive = autopayDetails.IsActive;

                            await _navigation.PushAsync(new ScheduledViewNew(saveAutopayCommand));
                        }
                    }
                }




            }
            catch (Exception ex)
            {
                HideAPIIndicator();

                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
            finally
            {
                HideAPIIndicator();

            }
        }
        /// <summary>
        /// Shows the takeover popup and subscribes to the answer message keyed by the popup title
        /// string. It returns null without waiting for the user. On OK, the handler builds an
        /// AccountTakeOverCommand with PrimaryWalletId 0, sets IsTakeOver and starts
        /// CallSaveAutoPay with the same p_isSet and row. On Cancel, it only removes its own
        /// subscription.
        /// </summary>
        private async Task<AccountTakeOverCommand> AccountTakeOverPopUp(AutopayListingModel autopayDetails, bool p_isSet, object data)
        {
            // Local guard captured by the handler, so the command and the save flow are started at
            // most once for this popup.
            bool ispopup = true;
            AccountTakeOverPopupView accountTakeOverPopup = new AccountTakeOverPopupView(Strings.AccountTakeOverTitle, Strings.AccountTakeOverMessage);

            await PopupNavigation.PushAsync(accountTakeOverPopup);

            // The handler takes the first answer (OK or Cancel) of this popup and then removes
            // itself, so an earlier popup's subscription cannot run the save flow again.
            MessagingCenter.Unsubscribe<AccountTakeOverPopupViewModel>(this, Strings.AccountTakeOverTitle);
            MessagingCenter.Subscribe<AccountTakeOverPopupViewModel>(this, Strings.AccountTakeOverTitle, (sender) =>
            {
                MessagingCenter.Unsubscribe<AccountTakeOverPopupViewModel>(this, Strings.AccountTakeOverTitle);
                if (sender.DialogResult && ispopup)
                {
                    ispopup = false;
                    AccountTakeOverCommand command = new AccountTakeOverCommand();
                    command.AccountNumber = autopayDetails.AccountNumber;
                    command.ConfId = autopayDetails.ConfId;
                    command.EntityId = autopayDetails.EntityId;
                    command.PrimaryWalletId = 0;
                    IsTakeOver = true;
                    CallSaveAutoPay(p_isSet, data, command);
                }
            });

            return null;
        }

        /// <summary>
        /// A row with no run date, either null or DateTime.MinValue, gets a "no payments scheduled"
        /// message instead of the reschedule page. Otherwise NewDate and RunDateDisplay both start
        /// at the current run date, so the page opens showing the existing date.
        /// </summary>
        async Task RescheduleAutopay(object data)
        {
            try
            {

                if (data is AutopayListingModel)
                {

                    var autopayDetails = data as AutopayListingModel;

                    if (autopayDetails != null)
                    {


                        if (autopayDetails.RunDate == null || autopayDetails.RunDate == DateTime.MinValue)
                        {
                            await Dialog.ShowInformationDialog(Strings.LabelValueTextNoPaymentsScheduled);

                        }
                        else
                        {



                            RescheduleAutopayCommand rescheduleAutopayCommand = new RescheduleAutopayCommand();
                            rescheduleAutopayCommand.AutopayId = autopayDetails.ApMasterId.Value;
                            rescheduleAutopayCommand.IsEntityDueUponReceipt = autopayDetails.IsEntityDueUponReceipt;
                            rescheduleAutopayCommand.AccountNumber = autopayDetails.AccountNumber;
                            rescheduleAutopayCommand.ConfId = autopayDetails.ConfId;
                            rescheduleAutopayCommand.EntityId = autopayDetails.EntityId;
                            // Always true here, because the branch above has already handled a
                            // null RunDate.
                            if (autopayDetails.RunDate != null)
                            {
                                rescheduleAutopayCommand.NewDate = autopayDetails.RunDate.Value;
                                rescheduleAutopayCommand.RunDateDisplay = autopayDetails.RunDate.Value;
                            }


                            await _navigation.PushAsync(new RescheduleAutopayView(rescheduleAutopayCommand));


                        }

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
        /// Chooses the action from the row. ApMasterId 0 means setup, above 0 and active means
        /// disable, and above 0 and inactive means enable. A null ApMasterId makes every lifted
        /// comparison false, so no branch runs; the same holds for negative ids.
        /// </summary>
        async Task ConfigureAutopay(object data)
        {
            try
            {

                if (data is AutopayListingModel)
                {


                    var accountDetails = data as AutopayListingModel;

                    if (accountDetails != null && accountDetails.ApMasterId == 0)
                    {


                        await SetupAutopay(accountDetails);


                    }
                    else if (accountDetails != null && accountDetails.ApMasterId > 0 && accountDetails.IsActive)
                    {

                        await DisableAutopay(accountDetails);

                    }
                    else if (accountDetails != null && accountDetails.ApMasterId > 0 && !accountDetails.IsActive)
                    {

                        await EnableAutopay(accountDetails);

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
        /// Asks for confirmation first; No does nothing. Rows the user does not control get a
        /// not-supported message. On success, the list is reloaded and a success message shown. A
        /// false result only hides the indicator. IsEmpty is not recomputed on this path.
        /// </summary>
        async Task DisableAutopay(AutopayListingModel accountDetails)
        {
            var userResult = await Application.Current.MainPage.DisplayAlert("", Strings.MessageTextAreYouSureWantToDisableThisAutopay, Strings.DialogButtonTextYes, Strings.DialogButtonTextNo);

            if (userResult)
            {
                ShowAPIIndicator();

                if (!(bool)accountDetails.IsController)
                {
                    HideAPIIndicator();

                    await Dialog.ShowInformationDialog(Strings.ErrorMessageActivityNotSupport);
                }
                else
                {
                    DisableAutopayCommand command = new DisableAutopayCommand();
                    command.AutopayId = accountDetails.ApMasterId.Value;

                    var result = await new MobileApiRequestExecuter().DisableAutopay(command);

                    if (result)
                    {
                        await GetAutopays();

                        await Dialog.ShowInformationDialog(Strings.MessageTextAutoPayDisabledSuccessfully);
                    }

                    HideAPIIndicator();
                }
            }



        }


        /// <summary>
        /// Runs only after the user confirms. The server record is fetched first so the primary
        /// card's expiry can be checked. An expired card skips the enable request and opens the
        /// setup flow so the user can choose a new wallet.
        /// </summary>
        async Task EnableAutopay(AutopayListingModel accountDetails)
        {
            var userResult = await Application.Current.MainPage.DisplayAlert("", Strings.MessageTextAreYouSureWantToEnableThisAutopay, Strings.DialogButtonTextYes, Strings.DialogButtonTextNo);

            if (userResult)
            {
                ShowAPIIndicator();

                if (!(bool)accountDetails.IsController)
                {
                    HideAPIIndicator();

                    await Dialog.ShowInformationDialog(Strings.ErrorMessageActivityNotSupport);
                }
                else
                {
                    long primaryWalletID = 0;



                    GetAutopayByIdCommand getAutopayByIdCommand = new GetAutopayByIdCommand();
                    getAutopayByIdCommand.AutopayId = accountDetails.ApMasterId.Value;

                    var commandResult = await new MobileApiRequestExecuter().GetAutopayById(getAutopayByIdCommand);

                    if (commandResult != null)
                    {
                        GetAutoPayResponseModel getAutopayResponse = commandResult;
                        if (getAutopayResponse != null)
                        {
                            primaryWalletID = (getAutopayResponse.PrimaryWallet != null) ? getAutopayResponse.PrimaryWallet.WalletId : 0;
                            if (!ValidateCardExpired(getAutopayResponse.PrimaryWallet))
                            {
                                HideAPIIndicator();

                                await SetupAutopay(accountDetails);
                                return;
                            }
                        }
                    }





                    EnableAutopayCommand command = new EnableAutopayCommand();
                    command.AutopayId = accountDetails.ApMasterId.Value;

                    // On success, the list is reloaded and a confirmation shown. On failure, what
                    // happens depends on the returned error code and text below.
                    CommandResult result = await new MobileApiRequestExecuter().EnableAutopay(command);

                    if (result != null && result.Status)
                    {

                        await GetAutopays();

                        await Dialog.ShowInformationDialog(Strings.MessageTextAutopayEnabledSuccessfully);
                    }
                    else
                    {
                        // ErrorCode 1, or an empty error text, shows nothing.
                        if (result != null && result.ErrorCode != 1)
                        {
                            if (!string.IsNullOrEmpty(result.Error))
                            {
                                // The match ignores case because it lowercases with ToLower, which
                                // uses the current culture. Only this exact text goes back to
                                // setup; any other text is shown to the user.
                                if (result.Error.ToLower() != "disabled for missing wallets")
                                    await Dialog.ShowInformationDialog(result.Error);
                                else
                                    await SetupAutopay(accountDetails);
                            }
                        }
                    }

                    HideAPIIndicator();
                }
            }
        }

        /// <summary>
        /// Returns false only when the card's expiration month is fully over, and true otherwise. A
        /// null wallet, or a year or month of 0, counts as valid. Example: for expiration month 6
        /// of some year, the last day is the 30th; a today of the 1st of month 7 returns false,
        /// while the 30th of month 6 returns true.
        /// </summary>
        bool ValidateCardExpired(PrimaryWalletModel primaryWallet)
        {
            if (primaryWallet != null
                && primaryWallet.ExpirationYear != 0
                && primaryWallet.ExpirationMonth != 0)
            {
                // An ExpirationMonth outside 1 to 12, or a year outside 1 to 9999, makes
                // DaysInMonth throw ArgumentOutOfRangeException. That exception ends in
                // ConfigureAutopay's catch.
                int daysInCurrentMonth = DateTime.DaysInMonth(primaryWallet.ExpirationYear, primaryWallet.ExpirationMonth);

                DateTime lastDayOfExpirationMonth = new DateTime(primaryWallet.ExpirationYear, primaryWallet.ExpirationMonth, daysInCurrentMonth);
                // The time of day is dropped so the check compares whole local days. A card is
                // therefore still valid on the last day of its month.
                DateTime dateToday = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

                if (lastDayOfExpirationMonth < dateToday)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
