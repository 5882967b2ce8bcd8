using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Logic.Commands.Wallet;
using JalneTo.Logic.Models.Autopay;
using JalneTo.Logic.Models.Payment;
using JalneTo.Logic.Models.Wallet;
using JalneTo.Logic.Repository;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.Wallet;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Wallet
{
    /// <summary>
    /// View model for the page that moves every automatic payment off one saved payment method onto
    /// another, then deletes the old method.
    /// </summary>
    public class ReplacePaymentMethodViewModel : BaseViewModel
    {
        #region Fields

        private INavigation _navigation = null;

        private ObservableCollection<PaymentMethodBaseModel> _paymentMethodList = null;

        /// <summary>
        /// -1 means nothing is picked; confirming with a negative index only shows a prompt.
        /// </summary>
        private int _selectedPaymentMethodIndex = -1;

        private bool _isBusy = false;

        private PaymentMethodsModel _userPaymentMethods = null;

        private long _walletId = 0;

        private UcWhiteRoundedButtonViewModel _ucWhiteRoundedButtonAddNewMethod = null;

        private UcRoundedButtonViewModel _ucRoundedButtonConfirm = null;

        private IEnumerable<AssociateAutopayModel> _associateAutopays = null;

        private readonly AutopayCommandInvoker _autopayCommandInvoker = null;

        private readonly WalletRepository _walletRepository = null;

        private readonly WalletCommandInvoker _walletCommandInvoker = null;

        #endregion

        #region C'Tor

        /// <summary>
        /// walletId is the method being released; associateAutopays lists the automatic payments
        /// that still use it and may be null or empty.
        /// </summary>
        public ReplacePaymentMethodViewModel(INavigation navigation, long walletId, IEnumerable<AssociateAutopayModel> associateAutopays)
        {
            _navigation = navigation;
            _associateAutopays = associateAutopays;
            _walletId = walletId;
            //Repositories
            _walletRepository = new WalletRepository();
            _autopayCommandInvoker = new AutopayCommandInvoker();
            _walletCommandInvoker = new WalletCommandInvoker();

            // Loading waits for the page to appear, so nothing is fetched in the constructor.
            OnPageAppearedCommand = new Command(async (obj) => await OnPageAppeared());
        }
        #endregion

        #region Commands

        public ICommand OnPageAppearedCommand { get; private set; }

        #endregion

        #region Properties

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

        public int SelectedPaymentMethodIndex
        {
            get
            {
                return _selectedPaymentMethodIndex;
            }
            set
            {
                SetValue(ref _selectedPaymentMethodIndex, value);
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
                SetValue(ref _userPaymentMethods, value);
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

        /// <summary>
        /// Each read rebuilds the command and resets text, enabled state and the + icon on the same
        /// cached instance, so values set from outside are overwritten on the next read.
        /// </summary>
        public UcWhiteRoundedButtonViewModel UcWhiteRoundedButtonAddNewMethod
        {
            get
            {
                if (_ucWhiteRoundedButtonAddNewMethod == null)
                {
                    _ucWhiteRoundedButtonAddNewMethod = new UcWhiteRoundedButtonViewModel();
                }
                _ucWhiteRoundedButtonAddNewMethod.ButtonCommand = new Command(async (obj) => await AddNewPaymentMethod());
                _ucWhiteRoundedButtonAddNewMethod.ButtonText = Strings.ButtonAddNewMethodTitle;
                _ucWhiteRoundedButtonAddNewMethod.IsButtonEnabled = true;
                _ucWhiteRoundedButtonAddNewMethod.IsAddButtonVisible = true;
                return _ucWhiteRoundedButtonAddNewMethod;
            }
            set
            {
                SetValue(ref _ucWhiteRoundedButtonAddNewMethod, value);
            }
        }

        /// <summary>
        /// The getter resets IsButtonEnabled to false on every read; UcRoundedButton shows the flag
        /// inverted, so the button stays enabled.
        /// </summary>
        public UcRoundedButtonViewModel UcRoundedButtonConfirm
        {
            get
            {
                if (_ucRoundedButtonConfirm == null)
                {
                    _ucRoundedButtonConfirm = new UcRoundedButtonViewModel();
                }
                _ucRoundedButtonConfirm.ButtonCommand = new Command(async (obj) => await OnConfirmClicked());
                _ucRoundedButtonConfirm.ButtonText = Strings.ButtonReplaceAndRelease;
                _ucRoundedButtonConfirm.IsButtonEnabled = false;
                return _ucRoundedButtonConfirm;
            }
            set
            {
                SetValue(ref _ucRoundedButtonConfirm, value);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Any failure clears the busy flag before the error dialog, so the page is not left
        /// showing the indicator.
        /// </summary>
        private async Task OnPageAppeared()
        {
            try
            {
                await GetUserPaymentMethods();
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task AddNewPaymentMethod()
        {
            try
            {
                // Zero and false are passed as the second and third view arguments, opening the
                // add page from the account module.
                await _navigation.PushAsync(new AddPaymentMethodView(FromModule.Account, 0, false));
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Fills the pick list with every saved method except the one being released.
        /// </summary>
        private async Task GetUserPaymentMethods()
        {
            var errorMessage = string.Empty;

            ShowAPIIndicator();

            // The first automatic payment supplies account, confirmation and entity ids, so the
            // list is limited to methods for that account; with none, the full wallet list is
            // used.
            if (_associateAutopays != null && _associateAutopays.Count() > 0 && _associateAutopays.FirstOrDefault() != null)
            {
                var associateAutopay = _associateAutopays.FirstOrDefault();

                errorMessage = await _walletRepository.ReloadPayMethodsByAccount(new PayMethodsByAccountRequestModel()
                {
                    AccountNumber = associateAutopay.AccountNumber,
                    ConfId = associateAutopay.ConfId,
                    EntityId = associateAutopay.EntityId
                });

                // Read after the reload, so the removals below act on the fresh list.
                UserPaymentMethods = _walletRepository.GetPayMethodsByAccount();
            }
            else
            {
                errorMessage = await _walletRepository.ReloadPaymentMethods();

                UserPaymentMethods = _walletRepository.GetPaymentMethods();
            }

            HideAPIIndicator();

            // On a reload error the list is left untouched and only the message is shown.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                await Dialog.ShowInformationDialog(errorMessage);
            }
            else
            {
                if (UserPaymentMethods != null)
                {
                    // The released id is looked for among cards first; if no card has it, it is
                    // removed from bank accounts. SingleOrDefault throws if two entries share the
                    // id.
                    if (UserPaymentMethods.CardDetails.Any(x => x.WalletId == _walletId))
                    {
                        UserPaymentMethods.CardDetails.Remove(UserPaymentMethods.CardDetails.SingleOrDefault(x => x.WalletId == _walletId));
                    }
                    else
                    {
                        UserPaymentMethods.BankDetails.Remove(UserPaymentMethods.BankDetails.SingleOrDefault(x => x.WalletId == _walletId));
                    }

                    // Cards come first and bank accounts after, so SelectedPaymentMethodIndex
                    // points into this combined order.
                    var paymentMethods = UserPaymentMethods.CardDetails.Cast<PaymentMethodBaseModel>().ToList();

                    paymentMethods.AddRange(UserPaymentMethods.BankDetails.Cast<PaymentMethodBaseModel>().ToList());

                    PaymentMethodList = new ObservableCollection<PaymentMethodBaseModel>(paymentMethods);
                }
            }
        }

        /// <summary>
        /// Points each automatic payment at the chosen method, then deletes the old one and returns
        /// to the root page.
        /// </summary>
        private async Task OnConfirmClicked()
        {
            try
            {
                if (SelectedPaymentMethodIndex < 0)
                {
                    await Dialog.ShowInformationDialog(Strings.ErrorSelectPaymentMethodToProcess);
                    return;
                }

                ShowAPIIndicator();

                // Read before the loop so every automatic payment gets the same replacement id.
                var newWalletId = PaymentMethodList[SelectedPaymentMethodIndex].WalletId;

                // With no automatic payments nothing is saved; the method is still deleted.
                if (_associateAutopays != null && _associateAutopays.Count() > 0)
                {
                    foreach (var autopayDetails in _associateAutopays)
                    {
                        if (autopayDetails != null)
                        {
                            // Each automatic payment is fetched fresh and re-saved with all of its
                            // current settings, so only the wallet slot changes.
                            var getAutopayResponse = await new MobileApiRequestExecuter()
                                .GetAutopayById(new GetAutopayByIdCommand { AutopayId = autopayDetails.ApMasterId });

                            if (getAutopayResponse != null)
                            {
                                var saveAutopayCommand = new SaveAutopayCommand
                                {
                                    AutopayId = getAutopayResponse.AutopayId,
                                    AccountNumber = autopayDetails.AccountNumber,
                                    ConfId = autopayDetails.ConfId,
                                    EntityId = autopayDetails.EntityId,
                                    PrimaryWalletId = getAutopayResponse.PrimaryWallet != null ? getAutopayResponse.PrimaryWallet.WalletId : 0,
                                    SecondaryWalletId = getAutopayResponse.SecondaryWallet != null ? getAutopayResponse.SecondaryWallet.WalletId : 0,
                                    DayOfMonth = getAutopayResponse.DayOfMonth,
                                    DaysBeforeDueDate = getAutopayResponse.DaysBeforeDueDate,
                                    Email = getAutopayResponse.Email,
                                    Email2 = getAutopayResponse.Email2,
                                    MaxPayAmount = Convert.ToString(getAutopayResponse.MaxPayAmount),
                                    NotifyDisable = getAutopayResponse.NotifyDisable,
                                    NotifyEnable = getAutopayResponse.NotifyEnable,
                                    NotifyPayment = getAutopayResponse.NotifyPayment,
                                    NotifyPaymentError = getAutopayResponse.NotifyPaymentError,
                                    NotifySchedule = getAutopayResponse.NotifySchedule,
                                    PayAmount = Convert.ToString(getAutopayResponse.PayAmount),
                                    RunPeriod = getAutopayResponse.RunPeriod,
                                    EndAutoPayDate = getAutopayResponse.End_Date
                                };

                                // Only the slot that held the released method is replaced; the
                                // other slot keeps its stored wallet.
                                if (autopayDetails.IsPrimaryPaymentMethod)
                                {
                                    saveAutopayCommand.PrimaryWalletId = newWalletId;
                                }
                                else
                                {
                                    saveAutopayCommand.SecondaryWalletId = newWalletId;
                                }

                                await new MobileApiRequestExecuter().SaveAutopay(saveAutopayCommand);
                            }
                        }
                    }
                }

                // Deletion runs only after every save has been awaited, so no automatic
                // payment is left pointing at the removed method while saves are still
                // pending.
                var isDeleted = await new MobileApiRequestExecuter().DeletePaymentMethod(new DeletePaymentMethodCommand { WalletId = _walletId });

                HideAPIIndicator();

                // When the delete returns false the page stays open with no message.
                if (isDeleted)
                {
                    await Dialog.ShowInformationDialog(Strings.DialogTextDeletePaymentMethodSuccessfully);
                    await _navigation.PopToRootAsync();
                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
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

        #endregion
    }
}
