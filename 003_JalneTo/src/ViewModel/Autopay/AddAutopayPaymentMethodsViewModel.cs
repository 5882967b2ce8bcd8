/*
 * Lets the user choose a primary and an optional backup payment method for an autopay, and records
 * the choice on the SaveAutopayCommand shared across the autopay screens. When the page appears it
 * reloads the account's wallet methods through WalletRepository and puts cards first, then bank
 * accounts, into one list that feeds both pickers. For an existing autopay it then re-selects the
 * stored wallet ids. Each picker has a companion "disable" list that holds the method chosen in
 * the other picker. Next checks the selection and card expiry, writes the wallet ids and a masked
 * label to the command, and pushes the notifications view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Logic.Models.Payment;
using JalneTo.Logic.Models.Wallet;
using JalneTo.Logic.Repository;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.Autopay;
using JalneTo.View.Wallet;
using JalneTo.ViewModel.UserControls;
using JalneTo.ViewModel.Wallet;

namespace JalneTo.ViewModel.Autopay
{
    public class AddAutopayPaymentMethodsViewModel : BaseViewModel
    {
        #region Properties...

        /// <summary>
        /// Set by the SelectedPrimaryMethodIndex setter, so it is true exactly when a primary index
        /// of 0 or more was last assigned.
        /// </summary>
        private bool _IsWalletSelected;

        #region Virtual ICommand Methods...

        public ICommand OnPageAppearedCommand { get; private set; }

        public ICommand ShowPrimaryMethodCommand { get; private set; }

        public ICommand ShowBackupMethodCommand { get; private set; }

        public ICommand CancelAutopayCommand { get; private set; }

        public ICommand EditPayMethodCommand { get; private set; }

        #endregion

        #region Bool........
        private INavigation _navigation = null;
        /// <summary>
        /// Records which picker is on screen. ShowPrimaryMethod sets it to true and
        /// ShowBackupMethod sets it to false, and EditPayMethod uses it to decide which selection
        /// to edit.
        /// </summary>
        private bool _isPrimaryMethodVisible = true;
        private bool _isBusy = false;
        private bool _isFeeDisclosureVisible = false;
        public bool IsPrimaryMethodVisible
        {
            get { return _isPrimaryMethodVisible; }
            set { SetValue(ref _isPrimaryMethodVisible, value); }
        }
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }

        public bool IsFeeDisclosureVisible
        {
            get { return _isFeeDisclosureVisible; }
            set { SetValue(ref _isFeeDisclosureVisible, value); }
        }

        #endregion

        #region UserControl ViewModel...
        private UcWhiteRoundedButtonViewModel _whiteRoundedButton = null;
        private UcRoundedButtonViewModel _ucRoundedButton = null;

        public UcWhiteRoundedButtonViewModel UcWhiteRoundedButton
        {
            get
            {
                if (_whiteRoundedButton == null)
                {
                    _whiteRoundedButton = new UcWhiteRoundedButtonViewModel();
                }

                // Every read of this getter builds a new command and resets the text and flags, so
                // any value set on these button properties elsewhere is replaced the next time the
                // binding reads the property.
                _whiteRoundedButton.ButtonCommand = new Command(async (obj) => await AddNewPaymentMethod());
                _whiteRoundedButton.ButtonText = Strings.ButtonAddNewMethodTitle;
                _whiteRoundedButton.IsButtonEnabled = true;
                _whiteRoundedButton.IsAddButtonVisible = true;
                return _whiteRoundedButton;
            }
            set { SetValue(ref _whiteRoundedButton, value); }
        }

        public UcRoundedButtonViewModel UcRoundedButton
        {
            get
            {
                if (_ucRoundedButton == null)
                {
                    _ucRoundedButton = new UcRoundedButtonViewModel();
                }

                // Every read sets IsButtonEnabled back to false and replaces the command with a
                // new one bound to OnNextButtonClicked.
                _ucRoundedButton.ButtonCommand = new Command(async (obj) => await OnNextButtonClicked());
                _ucRoundedButton.ButtonText = Strings.ButtonNextTitleCaps;
                _ucRoundedButton.IsNextButtonVisible = true;
                _ucRoundedButton.IsButtonEnabled = false;

                return _ucRoundedButton;
            }
            set { SetValue(ref _ucRoundedButton, value); }
        }

        #endregion..

        #region Models

        private PaymentMethodsModel _userPaymentMethods = null;
        public PaymentMethodsModel UserPaymentMethods
        {
            get { return _userPaymentMethods; }
            set { SetValue(ref _userPaymentMethods, value); }
        }

        /// <summary>
        /// Stays null until a reload succeeds. BindSelectedPaymentMethod checks for null before
        /// using it.
        /// </summary>
        private ObservableCollection<PaymentMethodBaseModel> _primaryMethodList = null;
        public ObservableCollection<PaymentMethodBaseModel> PrimaryMethodList
        {
            get { return _primaryMethodList; }
            set { SetValue(ref _primaryMethodList, value); }
        }


        /// <summary>
        /// Created on first read. This class fills it with at most one item: the method currently
        /// chosen as backup, taken from the matching position in the primary list.
        /// </summary>
        private ObservableCollection<PaymentMethodBaseModel> _disablePrimaryMethodList;
        public ObservableCollection<PaymentMethodBaseModel> DisablePrimaryMethodList
        {
            get
            {
                if (_disablePrimaryMethodList == null)
                    _disablePrimaryMethodList = new ObservableCollection<PaymentMethodBaseModel>();
                return _disablePrimaryMethodList;
            }
            set { SetValue(ref _disablePrimaryMethodList, value); }
        }

        private ObservableCollection<PaymentMethodBaseModel> _disableBackupMethodList;
        public ObservableCollection<PaymentMethodBaseModel> DisableBackupMethodList
        {
            get
            {
                if (_disableBackupMethodList == null)
                    _disableBackupMethodList = new ObservableCollection<PaymentMethodBaseModel>();
                return _disableBackupMethodList;
            }
            set { SetValue(ref _disableBackupMethodList, value); }
        }

        private ObservableCollection<PaymentMethodBaseModel> _backupMethodList = null;
        public ObservableCollection<PaymentMethodBaseModel> BackupMethodList
        {
            get { return _backupMethodList; }
            set { SetValue(ref _backupMethodList, value); }
        }

        /// <summary>
        /// -1 means no primary is selected. ValidatePaymentMethods refuses Next in that state.
        /// </summary>
        private int _selectedPrimaryMethodIndex = -1;
        public int SelectedPrimaryMethodIndex
        {
            get { return _selectedPrimaryMethodIndex; }
            set
            {
                // The fee warning is shown only when the chosen primary is a card and the autopay
                // fee disclosure applies with the IsLanbevikFee flag set. A bank account or no
                // selection clears it. AmountViewModel.Validate reads this flag when checking
                // amounts against TransactionLimit.
                if (value >= 0)
                {
                    // Reads the primary list directly, so the list must already be loaded and the
                    // value must be a valid index.
                    var card = PrimaryMethodList[value];
                    if (card.IsCard && SaveAutopayCommand.FeeDisclosure != null &&
                        SaveAutopayCommand.FeeDisclosure.Autopay == 1 && SaveAutopayCommand.FeeDisclosure.IsLanbevikFee)
                    {
                        SaveAutopayCommand.IsMaxWarningMessageShow = true;
                    }
                    else
                    {
                        SaveAutopayCommand.IsMaxWarningMessageShow = false;
                    }
                }
                else
                {
                    SaveAutopayCommand.IsMaxWarningMessageShow = false;
                }

                SetValue(ref _selectedPrimaryMethodIndex, value);
                IsWalletSelected = _selectedPrimaryMethodIndex >= 0;
            }
        }

        public bool IsWalletSelected
        {
            get { return _IsWalletSelected; }
            set
            {
                SetValue(ref _IsWalletSelected, value);
            }
        }

        /// <summary>
        /// -1 means no backup. OnNextButtonClicked then stores 0 as SecondaryWalletId.
        /// </summary>
        private int _selectedBackupMethodIndex = -1;
        public int SelectedBackupMethodIndex
        {
            get { return _selectedBackupMethodIndex; }
            set { SetValue(ref _selectedBackupMethodIndex, value); }
        }

        #endregion

        private SaveAutopayCommand _saveAutopayCommand = null;

        public SaveAutopayCommand SaveAutopayCommand
        {
            get { return _saveAutopayCommand; }
            set { SetValue(ref _saveAutopayCommand, value); }
        }

        private WalletRepository _walletRepository = null;
        #endregion

        #region Constructor

        public AddAutopayPaymentMethodsViewModel(INavigation navigation, SaveAutopayCommand saveAutopayCommand)
        {
            _navigation = navigation;
            _walletRepository = new WalletRepository();
            SaveAutopayCommand = saveAutopayCommand;
            // Worked out once, at construction, from the fee disclosure the command already
            // carries. Autopay must equal 1.
            IsFeeDisclosureVisible = SaveAutopayCommand.FeeDisclosure != null &&
                                     SaveAutopayCommand.FeeDisclosure.Autopay == 1;
            OnPageAppearedCommand = new Command(async (obj) => await OnPageAppeared());

            ShowPrimaryMethodCommand = new Command(ShowPrimaryMethod);
            ShowBackupMethodCommand = new Command(ShowBackupMethod);
            CancelAutopayCommand = new Command(async (obj) => await CancelAutopay());
            EditPayMethodCommand = new Command(async (obj) => await EditPayMethod());
        }

        #endregion

        #region Binding Methods

        private async Task OnPageAppeared()
        {
            try
            {
                // Methods must load before BindSelectedPaymentMethod runs, because that method
                // looks up stored wallet ids by index in the loaded lists.
                await GetUserPaymentMethods();

                await Task.Delay(600);
                BindSelectedPaymentMethod();
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                // Any failure while loading or binding, including one thrown inside
                // GetUserPaymentMethods, clears the busy flag and shows the stack trace in an
                // error dialog.
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task GetUserPaymentMethods()
        {
            ShowAPIIndicator();
            // The cached methods object is fetched before the reload, and that same reference is
            // assigned to UserPaymentMethods after the reload finishes.
            var userPaymentMethods = _walletRepository.GetPayMethodsByAccount();

            var requestModel = new PayMethodsByAccountRequestModel()
            {
                AccountNumber = SaveAutopayCommand.AccountNumber,
                ConfId = SaveAutopayCommand.ConfId,
                EntityId = SaveAutopayCommand.EntityId
            };

            // The reload returns an error message. A null or empty message means success.
            var errorMessage = await _walletRepository.ReloadPayMethodsByAccount(requestModel);
            HideAPIIndicator();

            UserPaymentMethods = userPaymentMethods;
            // On error the dialog is shown and both lists stay as they were, which is null on the
            // first load.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                await Dialog.ShowInformationDialog(errorMessage);
            }
            else if (UserPaymentMethods != null)
            {
                // Cards come first, then bank accounts. For example, two cards and one bank
                // account give indexes 0 and 1 for the cards and 2 for the bank account. Cast
                // throws if CardDetails or BankDetails is null, and OnPageAppeared's catch handles
                // that.
                var paymentMethods = UserPaymentMethods.CardDetails.Cast<PaymentMethodBaseModel>().ToList();
                paymentMethods.AddRange(UserPaymentMethods.BankDetails.Cast<PaymentMethodBaseModel>().ToList());

                // Both lists are built from the same items in the same order, so an index names
                // the same method in either list. Several methods below index one list with the
                // other list's index and depend on this.
                PrimaryMethodList = new ObservableCollection<PaymentMethodBaseModel>(paymentMethods);
                BackupMethodList = new ObservableCollection<PaymentMethodBaseModel>(paymentMethods);
            }
        }

        private void BindSelectedPaymentMethod()
        {
            // Only an existing autopay, with AutopayId greater than 0, gets a preselection. A new
            // one starts with nothing selected.
            if (SaveAutopayCommand.AutopayId > 0 && PrimaryMethodList != null)
            {
                // If no entry matches, SingleOrDefault returns null and IndexOf gives -1, so
                // nothing is selected. If two entries share a wallet id, SingleOrDefault throws
                // into OnPageAppeared's catch.
                var selectedPrimaryIndex = PrimaryMethodList.IndexOf(PrimaryMethodList.SingleOrDefault(p => p.WalletId == SaveAutopayCommand.PrimaryWalletId));
                var selectedBackupIndex = BackupMethodList.IndexOf(BackupMethodList.SingleOrDefault(p => p.WalletId == SaveAutopayCommand.SecondaryWalletId));

                SelectedPrimaryMethodIndex = selectedPrimaryIndex;
                SelectedBackupMethodIndex = selectedBackupIndex;

                DisablePrimaryMethodList.Clear();
                // The primary picker disables the backup method only when both stored ids were
                // found.
                if (selectedPrimaryIndex >= 0 && selectedBackupIndex >= 0)
                {
                    // Uses the backup index on the primary list. This is valid only because both
                    // lists share one order.
                    DisablePrimaryMethodList.Add(PrimaryMethodList[selectedBackupIndex]);
                }

                DisableBackupMethodList.Clear();
                if (selectedPrimaryIndex >= 0)
                {
                    DisableBackupMethodList.Add(BackupMethodList[selectedPrimaryIndex]);
                }
            }
        }

        #endregion

        #region Command Methods

        /// <summary>
        /// "+ Add New Method" Button Clicked
        /// </summary>
        private async Task AddNewPaymentMethod()
        {
            try
            {
                await _navigation.PushAsync(new AddPaymentMethodView(FromModule.AutoPay, SaveAutopayCommand.EntityId, false));
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Next Button Clicked
        /// </summary>
        private async Task OnNextButtonClicked()
        {
            try
            {
                if (await ValidatePaymentMethods())
                {
                    // ValidatePaymentMethods has already ensured that the primary index is 0 or
                    // more.
                    SaveAutopayCommand.PrimaryWalletId = PrimaryMethodList[SelectedPrimaryMethodIndex].WalletId;

                    string paymentMethod = string.Empty;

                    // The label is the card type's enum name for cards other than CardTypes.Other,
                    // an empty prefix for Other, and "BANK" for anything that is not a card. For
                    // example, a bank account ending 1234 gives "BANK ****1234", and a card of
                    // type Other gives " ****1234".
                    if (PrimaryMethodList[SelectedPrimaryMethodIndex] is CardModel cardPaymentMethod)
                    {
                        if (cardPaymentMethod.CardType != CardTypes.Other)
                            paymentMethod = Enum.GetName(typeof(CardTypes), cardPaymentMethod.CardType);
                    }
                    else
                        paymentMethod = "BANK";

                    paymentMethod += " ****";
                    SaveAutopayCommand.PaymentMethod = paymentMethod + PrimaryMethodList[SelectedPrimaryMethodIndex].LastFour;

                    // With no backup chosen, SecondaryWalletId is set to 0, which replaces any
                    // backup stored before.
                    if (SelectedBackupMethodIndex > -1)
                    {
                        SaveAutopayCommand.SecondaryWalletId = BackupMethodList[SelectedBackupMethodIndex].WalletId;
                    }
                    else
                    {
                        SaveAutopayCommand.SecondaryWalletId = 0;
                    }

                    // The same command object is passed on, so the next screen receives every
                    // value collected so far.
                    await _navigation.PushAsync(new AutopayNotificationsView(SaveAutopayCommand));
                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex);
            }
        }

        /// <summary>
        /// Validate Payment Methods selection
        /// </summary>
        private async Task<bool> ValidatePaymentMethods()
        {
            if (SelectedPrimaryMethodIndex < 0)
            {
                await Dialog.ShowInformationDialog(Strings.ErrorSelectPrimaryPaymentMethod);
                return false;
            }

            if (!ValidateSelectedCard(PrimaryMethodList[SelectedPrimaryMethodIndex]))
            {
                await Dialog.ShowInformationDialog(Strings.ErrorSelectPrimaryMethodCardExpire);
                return false;
            }

            // The backup is checked through the primary list at the backup index, which relies on
            // the two lists sharing one order.
            if (SelectedBackupMethodIndex > -1 && !ValidateSelectedCard(PrimaryMethodList[SelectedBackupMethodIndex]))
            {
                await Dialog.ShowInformationDialog(Strings.ErrorSelectBackupMethodCardExpire);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Methods that are not cards always pass. A card stays valid through the last day of its
        /// expiry month. For example, a card expiring in month 4 passes through the 30th of that
        /// month and fails from the 1st of the next. An expiry month or year out of range makes
        /// DaysInMonth or the DateTime constructor throw.
        /// </summary>
        private bool ValidateSelectedCard(PaymentMethodBaseModel paymentMethod)
        {
            if (paymentMethod is CardModel)
            {
                var card = (CardModel)paymentMethod;

                var days = DateTime.DaysInMonth(card.ExpirationYear, card.ExpirationMonth);
                var expireDate = new DateTime(card.ExpirationYear, card.ExpirationMonth, days);
                // Today is cut down to its date, so the time of day cannot affect the comparison.
                var currentDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

                if (expireDate < currentDate)
                {
                    return false;
                }
            }

            return true;
        }

        private async void ShowPrimaryMethod()
        {
            try
            {
                // Rebuilt each time the primary picker is shown, so it reflects the backup chosen
                // most recently.
                DisablePrimaryMethodList.Clear();
                if (SelectedBackupMethodIndex >= 0)
                {
                    DisablePrimaryMethodList.Add(PrimaryMethodList[SelectedBackupMethodIndex]);
                }

                IsPrimaryMethodVisible = true;
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async void ShowBackupMethod()
        {
            try
            {
                // A backup can be chosen only after a primary. The backup picker disables the
                // method chosen as primary.
                if (SelectedPrimaryMethodIndex >= 0)
                {
                    DisableBackupMethodList.Clear();
                    DisableBackupMethodList.Add(BackupMethodList[SelectedPrimaryMethodIndex]);
                    IsPrimaryMethodVisible = false;
                }
                else
                {
                    await Dialog.ShowInformationDialog("Please select 'Primary Payment Method' first.");
                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task CancelAutopay()
        {
            try
            {
                // Pops only this page, back to the amount screen.
                await _navigation.PopAsync();
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task EditPayMethod()
        {
            try
            {
                PaymentMethodBaseModel selected;
                // Edits the selection in whichever picker is visible. It first writes that wallet
                // id back to the command, where BindSelectedPaymentMethod reads it on the next
                // appearance if AutopayId is greater than 0. With no selection the index is -1,
                // the list access throws, and the catch shows an error dialog.
                if (IsPrimaryMethodVisible)
                {
                    selected = PrimaryMethodList[SelectedPrimaryMethodIndex];
                    if (selected != null)
                        SaveAutopayCommand.PrimaryWalletId = selected.WalletId;
                }
                else
                {
                    selected = BackupMethodList[SelectedBackupMethodIndex];
                    if (selected != null)
                        SaveAutopayCommand.SecondaryWalletId = selected.WalletId;
                }

                // Cards open the card editor. Every other method opens the bank editor.
                if (selected != null && selected.IsCard)
                    await _navigation.PushAsync(new EditCardMethodView(selected.WalletId));
                else if (selected != null)
                    await _navigation.PushAsync(new EditBankingMethodView(selected.WalletId));
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        #endregion

        #region API Indicator

        /// <summary>
        /// IsBusy drives the busy indicator bound in the view.
        /// </summary>
        private void ShowAPIIndicator()
        {
            IsBusy = true;
        }

        private void HideAPIIndicator()
        {
            IsBusy = false;
        }
        #endregion
    }
}
