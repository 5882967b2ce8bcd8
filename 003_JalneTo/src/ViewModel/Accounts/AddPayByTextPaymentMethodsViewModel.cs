/*
 * Loads the payment methods usable for pay-by-text on one account and lists them for the user to
 * choose from. When the page command runs, the account's number, configuration id, biller id and
 * name, and phone number go to the wallet repository. The repository either returns an error text
 * or fills its stored result, which is then turned into a single list of cards followed by bank
 * accounts. AccountNumber and PhoneNumber read straight through to the account passed in.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Logic.Models.Payment;
using JalneTo.Logic.Models.Wallet;
using JalneTo.Logic.Repository;
using JalneTo.Resources;
using JalneTo.Utility;

namespace JalneTo.ViewModel.Accounts
{
    /// <summary>
    /// View model for choosing the payment method an account is paid with by text message; the
    /// primary method list works as in AddAutopayPaymentMethodsViewModel.
    /// </summary>
    public class AddPayByTextPaymentMethodsViewModel : BaseViewModel
    {
        private INavigation _navigation = null;
        private UserAccountsModel _userAccount = null;
        /// <summary>
        /// One repository instance per view model keeps the reload and the read that follows on the
        /// same stored result.
        /// </summary>
        private WalletRepository _walletRepository = null;
        private bool _isPrimaryMethodVisible = true;
        private bool _isBusy = false;
        private ObservableCollection<PaymentMethodBaseModel> _primaryMethodList = null;
        private ObservableCollection<PaymentMethodBaseModel> _disablePrimaryMethodList;
        private int _selectedPrimaryMethodIndex = -1;

        public ICommand OnPageAppearedCommand { get; private set; }

        public string AccountNumber
        {
            get { return _userAccount.AccountNum; }
        }

        public string PhoneNumber
        {
            get { return _userAccount.PhoneNumber; }
        }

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

        public ObservableCollection<PaymentMethodBaseModel> PrimaryMethodList
        {
            get { return _primaryMethodList; }
            set { SetValue(ref _primaryMethodList, value); }
        }

        public ObservableCollection<PaymentMethodBaseModel> DisablePrimaryMethodList
        {
            get
            {
                // Created on first read, so bindings never see null even before anything is
                // assigned.
                if (_disablePrimaryMethodList == null)
                    _disablePrimaryMethodList = new ObservableCollection<PaymentMethodBaseModel>();
                return _disablePrimaryMethodList;
            }
            set { SetValue(ref _disablePrimaryMethodList, value); }
        }

        /// <summary>
        /// -1 means nothing is selected.
        /// </summary>
        public int SelectedPrimaryMethodIndex
        {
            get { return _selectedPrimaryMethodIndex; }
            set { SetValue(ref _selectedPrimaryMethodIndex, value); }
        }

        public AddPayByTextPaymentMethodsViewModel(INavigation navigation, UserAccountsModel userAccount)
        {
            _navigation = navigation;
            _userAccount = userAccount;
            _walletRepository = new WalletRepository();
            OnPageAppearedCommand = new Command(async (obj) => await OnPageAppeared());
        }

        private async Task OnPageAppeared()
        {
            try
            {
                IsBusy = true;
                // A non-empty string returned here is an error text, shown instead of updating the
                // list.
                var errorMessage = await _walletRepository.ReloadPayMethodsByAccount(new PayMethodsByAccountRequestModel
                {
                    AccountNumber = _userAccount.AccountNum,
                    ConfId = _userAccount.ConfPaymentTypeId,
                    EntityId = _userAccount.EntityId,
                    EntityName = _userAccount.EntityName,
                    PhoneNumber = _userAccount.PhoneNumber
                });
                // Read whether or not an error came back; it is used only when none did.
                var userPaymentMethods = _walletRepository.GetPayMethodsByAccount();
                // IsBusy drops before any dialog, so the indicator is not left showing behind it.
                IsBusy = false;

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    await Dialog.ShowInformationDialog(errorMessage);
                }
                else if (userPaymentMethods != null)
                {
                    // Cards first, then bank accounts, as in the autopay method list.
                    var paymentMethods = userPaymentMethods.CardDetails.Cast<PaymentMethodBaseModel>().ToList();
                    paymentMethods.AddRange(userPaymentMethods.BankDetails.Cast<PaymentMethodBaseModel>());
                    // A new collection replaces the old one through the setter, so repeated
                    // appearances show only the latest result; on an error the previous list
                    // stays.
                    PrimaryMethodList = new ObservableCollection<PaymentMethodBaseModel>(paymentMethods);
                }
            }
            catch (Exception ex)
            {
                // The exception path also clears IsBusy, whether the failure came from the reload
                // or from building the list.
                IsBusy = false;
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
