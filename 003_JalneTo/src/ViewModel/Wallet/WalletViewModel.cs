/*
 * Drives the wallet page: it loads the user's cards and bank accounts, sets flags for empty lists
 * and for which list is showing, and pushes the add and edit pages. On page appearance it loads
 * only when a session exists and no modal page is open, with IsBusy around the load.
 * Pull-to-refresh reloads through GetPaymentMethods and uses IsRefreshing instead. IsCardsShow is
 * shared state: the two show commands toggle it, a load forces it to cards when only cards exist,
 * and it is passed to the add page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Logic.Models.Payment;
using JalneTo.Logic.Repository;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.Wallet;
using JalneTo.ViewModel.UserControls;
using JalneTo.JalneToStyles;

namespace JalneTo.ViewModel.Wallet
{
    public class WalletViewModel : BaseViewModel
    {
        #region Fields

        private bool _isBusy = false;

        private INavigation _navigation = null;

        private UcRoundedButtonViewModel _ucRoundedAddMethod = null;

        private PaymentMethodsModel _userPaymentMethods = null;

        /// <summary>
        /// True selects cards and false selects banking. The show commands set it,
        /// GetUserPaymentMethods forces it true when only cards exist, and AddNewMethod passes it
        /// on.
        /// </summary>
        private bool _isCardsShow = false;

        private WalletRepository _walletRepository = null;

        /// <summary>
        /// True when the model, its BankDetails list or every entry is missing; recomputed after
        /// each load and refresh.
        /// </summary>
        private bool _isBankEmpty = false;

        private bool _isCardEmpty = false;

        private bool _isRefreshing = false;

        /// <summary>
        /// Starts true, but the constructor replaces it with JalneToAppStyle.IsASmallDevice().
        /// </summary>
        private bool _isSmallDevice = true;

        #endregion

        #region C'Tor

        /// <summary>
        /// Creates the repository and all commands; no data loads until OnPageAppearedCommand runs.
        /// </summary>
        public WalletViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _isSmallDevice = JalneToAppStyle.IsASmallDevice();

            _walletRepository = new WalletRepository();

            OnPageAppearedCommand = new Command(async (obj) => await OnPageAppeared());

            ShowCardsCommand = new Command(ShowCards);

            ShowBankingCommand = new Command(ShowBanking);

            EditCardPaymentMethodCommand = new Command(async (obj) => await EditCardPaymentMethod(obj));

            EditBankingPaymentMethodCommand = new Command(async (obj) => await EditBankingPaymentMethod(obj));

            RefreshWalletListcommand = new Command(async (obj) => await RefreshWalletList());
        }

        #endregion
        #region Commands

        public ICommand OnPageAppearedCommand { get; private set; }

        public ICommand ShowCardsCommand { get; private set; }

        public ICommand ShowBankingCommand { get; private set; }

        public ICommand EditCardPaymentMethodCommand { get; private set; }

        public ICommand EditBankingPaymentMethodCommand { get; private set; }

        public ICommand RefreshWalletListcommand { get; private set; }

        #endregion

        #region Properties

        /// <summary>
        /// Each read rebuilds the command and text and keeps the button enabled on the same cached
        /// instance.
        /// </summary>
        public UcRoundedButtonViewModel UcRoundedAddMethod
        {
            get
            {
                if (_ucRoundedAddMethod == null)
                {
                    _ucRoundedAddMethod = new UcRoundedButtonViewModel();
                }
                _ucRoundedAddMethod.ButtonCommand = new Command(async (obj) => await AddNewMethod());
                _ucRoundedAddMethod.ButtonText = Strings.ButtonTitleAddPaymentMethodCaps;
                _ucRoundedAddMethod.IsAddButtonVisible = true;
                _ucRoundedAddMethod.IsButtonEnabled = false;
                return _ucRoundedAddMethod;
            }
            set
            {
                this.SetValue(ref _ucRoundedAddMethod, value);
            }
        }

        public PaymentMethodsModel UserPaymentMethods
        {
            get
            {
                return _userPaymentMethods;
            }
            set
            {
                this.SetValue(ref _userPaymentMethods, value);
            }
        }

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

        public bool IsSmallDevice
        {
            get
            {
                return _isSmallDevice;
            }
            set
            {
                this.SetValue(ref _isSmallDevice, value);
            }
        }

        public bool IsCardsShow
        {
            get
            {
                return _isCardsShow;
            }
            set
            {
                this.SetValue(ref _isCardsShow, value);
            }
        }

        public bool IsBankEmpty
        {
            get
            {
                return _isBankEmpty;
            }
            set
            {
                this.SetValue(ref _isBankEmpty, value);
            }
        }

        public bool IsCardEmpty
        {
            get
            {
                return _isCardEmpty;
            }
            set
            {
                this.SetValue(ref _isCardEmpty, value);
            }
        }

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

        #region Private Methods

        private async Task OnPageAppeared()
        {
            try
            {
                var session = await SessionRepository.UserSessionRepository.GetCurrentSession();
                // Loads only with a current session and while no modal page is on the stack;
                // otherwise the page keeps its previous data and IsBusy is untouched.
                if (session != null && (_navigation.ModalStack == null || _navigation.ModalStack.Count == 0))
                {
                    ShowAPIIndicator();

                    // Both empty flags are cleared before the load and recomputed in
                    // GetUserPaymentMethods.
                    IsBankEmpty = false;

                    IsCardEmpty = false;

                    //Get user payment methods
                    await GetUserPaymentMethods();
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Skips the load while the repository is already loading, and then hides the busy
        /// indicator set by the caller.
        /// </summary>
        private async Task GetUserPaymentMethods()
        {
            //Check for repo IsLoading
            if (!_walletRepository.IsLoading)
            {
                var errorMessage = await GetPaymentMethods();

                // Example: with 0 banks and 2 cards, IsBankEmpty is true and IsCardEmpty is false,
                // so the check below switches to the cards list.
                IsBankEmpty = (UserPaymentMethods != null && UserPaymentMethods.BankDetails != null && UserPaymentMethods.BankDetails.Count > 0) ? false : true;

                IsCardEmpty = (UserPaymentMethods != null && UserPaymentMethods.CardDetails != null && UserPaymentMethods.CardDetails.Count > 0) ? false : true;

                // IsCardsShow is never set false here, so any other outcome keeps the user's last
                // choice.
                if (IsBankEmpty && !IsCardEmpty)
                {
                    IsCardsShow = true;
                }

                HideAPIIndicator();

                //Check for error message
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    // The dialog follows the flag updates, so the flags reflect whatever the
                    // repository returned alongside the error.
                    await Dialog.ShowInformationDialog(errorMessage);
                }
            }
            else
            {
                HideAPIIndicator();
            }
        }

        private async Task<string> GetPaymentMethods()
        {
            // Cleared first, so if the reload throws, UserPaymentMethods stays null rather than
            // holding the previous set.
            UserPaymentMethods = null;

            var errorMessage = await _walletRepository.ReloadPaymentMethods();

            UserPaymentMethods = _walletRepository.GetPaymentMethods();

            return errorMessage;
        }

        /// <summary>
        /// Unlike OnPageAppeared, this skips the session, modal and IsLoading checks, uses
        /// IsRefreshing instead of IsBusy, and leaves IsCardsShow as it is.
        /// </summary>
        private async Task RefreshWalletList()
        {
            try
            {
                IsRefreshing = true;

                // The returned error message is not shown here; only an exception reaches the
                // dialog.
                await GetPaymentMethods();

                // Cleared before the flags are recomputed; the catch clears it too, so
                // IsRefreshing does not stay true after a failure.
                IsRefreshing = false;

                IsBankEmpty = (UserPaymentMethods != null && UserPaymentMethods.BankDetails != null && UserPaymentMethods.BankDetails.Count > 0) ? false : true;

                IsCardEmpty = (UserPaymentMethods != null && UserPaymentMethods.CardDetails != null && UserPaymentMethods.CardDetails.Count > 0) ? false : true;
            }
            catch (Exception ex)
            {
                IsRefreshing = false;
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task AddNewMethod()
        {
            try
            {
                // Passes FromModule.Wallet and the current IsCardsShow, so the add page receives
                // which list was showing.
                await _navigation.PushAsync(new AddPaymentMethodView(FromModule.Wallet, 0, IsCardsShow));
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task EditCardPaymentMethod(object details)
        {
            try
            {
                // Any parameter that is not a CardModel is ignored, with no message.
                if (details is CardModel cardDetails)
                {
                    await _navigation.PushAsync(new EditCardMethodView(cardDetails.WalletId));
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task EditBankingPaymentMethod(object details)
        {
            try
            {
                // Any parameter that is not a BankingModel is ignored, with no message.
                if (details is BankingModel bankDetails)
                {
                    await _navigation.PushAsync(new EditBankingMethodView(bankDetails.WalletId));
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// These commands only flip IsCardsShow; neither reloads data.
        /// </summary>
        private void ShowCards()
        {
            IsCardsShow = true;
        }

        private void ShowBanking()
        {
            IsCardsShow = false;
        }

        /// <summary>
        /// Set by OnPageAppeared; GetUserPaymentMethods hides it on both branches.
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
