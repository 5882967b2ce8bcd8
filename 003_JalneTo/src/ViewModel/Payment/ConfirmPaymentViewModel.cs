/*
 * Shows the cart and billing details before payment and carries out one of three actions on
 * confirm. The constructor used decides which action. A ProcessSchedulePaymentCommand makes
 * Confirm process a pending scheduled payment. A SchedulePaymentCommand with IsPayNow false makes
 * it schedule. Otherwise it checks out the CheckoutCartCommand. OnPageAppeared loads the terms
 * text once, from the cart response or the server, for ShowTermsAndConditions to show. Confirm
 * writes the picked state into the billing info, calls MobileApiRequestExecuter with IsBusy held,
 * and pushes a summary page. WithCart first adds account fields from the cart to each checkout
 * response.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Logic.Commands.Payment;
using JalneTo.Logic.Models.Autopay;
using JalneTo.Logic.Models.Common;
using JalneTo.Logic.Models.Payment;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.Payment;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Payment
{
    /// <summary>
    /// View model for the last step before paying: shows the cart and, on confirm, checks the cart
    /// out (pay now), schedules it, or processes a pending scheduled payment now, then opens the
    /// matching summary page.
    /// </summary>
    public class ConfirmPaymentViewModel : BaseViewModel
    {
        #region Fields
        private readonly INavigation _navigation;
        private readonly ProcessSchedulePaymentCommand _processSchedulePaymentCommand;
        /// <summary>
        /// Guards Confirm against re-entry; it is bindable, so the page can show progress.
        /// </summary>
        private bool _isBusy = false;
        private StateModel _selectedState;
        /// <summary>
        /// Null means not yet loaded. Once any non-null text, even an empty one, is stored, later
        /// appearances skip loading.
        /// </summary>
        private string _termsAndConditions;
        #endregion

        #region Constructors
        public ConfirmPaymentViewModel(INavigation navigation, PaymentMethodBaseModel paymentMethod, CheckoutCartCommand checkoutCart, ConfirmCartResponseModel confirmCartResponse)
        {
            _navigation = navigation;
            PaymentMethod = paymentMethod;
            CheckoutCart = checkoutCart;
            ConfirmCartResponse = confirmCartResponse;
            // StateList wraps CommonUtility.ListOfStates for the picker. SelectedState starts at
            // the entry whose Abbreviations equals the cart's billing state, or null when there is
            // no billing info or no match.
            StateList = new ObservableCollection<StateModel>(CommonUtility.ListOfStates());
            SelectedState = StateList.FirstOrDefault(state => state.Abbreviations == checkoutCart.BillingInfo?.State);
            OnPageAppearedCommand = new Command(async (obj) => await OnPageAppeared());
            // The button text defaults to submit; the scheduling constructor may switch it to
            // schedule.
            UcRoundedConfirmButton = new UcRoundedButtonViewModel
            {
                ButtonText = Strings.ButtonTitleProceedToSubmitPaymentCaps,
                ButtonCommand = new Command(async (obj) => await Confirm())
            };
            UcLinkButtonTermsConditions = new UcLinkButtonViewModel
            {
                LinkButtonText = Strings.TermsAndConditionsPageTitle,
                LinkButtonCommand = new Command(async (obj) => await ShowTermsAndConditions())
            };
        }

        /// <summary>
        /// Schedules the payment, unless the command asks to pay now.
        /// </summary>
        public ConfirmPaymentViewModel(INavigation navigation, PaymentMethodBaseModel paymentMethod, CheckoutCartCommand checkoutCart, ConfirmCartResponseModel confirmCartResponse, SchedulePaymentCommand scheduleCommand)
            : this(navigation, paymentMethod, checkoutCart, confirmCartResponse)
        {
            SchedulePaymentCommand = scheduleCommand;
            // When IsPayNow is true, IsScheduled stays false, so Confirm falls through to an
            // immediate checkout even though SchedulePaymentCommand is set.
            IsScheduled = !scheduleCommand.IsPayNow;
            if (IsScheduled)
            {
                UcRoundedConfirmButton.ButtonText = Strings.ButtonTitleProceedToSchedulePaymentCaps;
            }
        }

        /// <summary>
        /// Pays a pending scheduled payment now.
        /// </summary>
        public ConfirmPaymentViewModel(INavigation navigation, PaymentMethodBaseModel paymentMethod, CheckoutCartCommand checkoutCart, ConfirmCartResponseModel confirmCartResponse, ProcessSchedulePaymentCommand processSchedulePaymentCommand, PendingPaymentModel paymentModel)
            : this(navigation, paymentMethod, checkoutCart, confirmCartResponse)
        {
            // A non-null value here takes precedence over both other branches in Confirm.
            _processSchedulePaymentCommand = processSchedulePaymentCommand;
        }
        #endregion

        #region Properties
        public ICommand OnPageAppearedCommand { get; private set; }

        public UcRoundedButtonViewModel UcRoundedConfirmButton { get; private set; }

        public UcLinkButtonViewModel UcLinkButtonTermsConditions { get; private set; }

        public PaymentMethodBaseModel PaymentMethod { get; private set; }

        public CheckoutCartCommand CheckoutCart { get; private set; }

        public ConfirmCartResponseModel ConfirmCartResponse { get; private set; }

        public SchedulePaymentCommand SchedulePaymentCommand { get; private set; }

        public bool IsScheduled { get; private set; }

        public ObservableCollection<StateModel> StateList { get; private set; }

        public StateModel SelectedState
        {
            get { return _selectedState; }
            set { SetValue(ref _selectedState, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Loads the payment terms once: the cart's disclaimer, or else the terms the server keeps
        /// for the account.
        /// </summary>
        private async Task OnPageAppeared()
        {
            try
            {
                // Returns early once terms are stored, so the page does not fetch them again each
                // time it reappears.
                if (_termsAndConditions != null)
                {
                    return;
                }
                _termsAndConditions = ConfirmCartResponse?.Disclaimer?.TermsAndConditions;
                // A missing or empty disclaimer falls back to the server, keyed by the cart's
                // account number, conf id and entity id.
                if (string.IsNullOrEmpty(_termsAndConditions))
                {
                    IsBusy = true;
                    var response = await new MobileApiRequestExecuter().GetTermsAndConditions(new GetAutoPayTermsAndConditionsCommand
                    {
                        Account_Number = CheckoutCart.AccountNumber,
                        Conf_Id = CheckoutCart.ConfId,
                        Entity_Id = CheckoutCart.EntityId
                    });
                    IsBusy = false;
                    // A null response leaves the field null, so the next appearance tries again.
                    _termsAndConditions = response?.TermsAndConditions;
                }
            }
            catch (Exception ex)
            {
                // Reset here as well because the exception may come from the API call while IsBusy
                // is set.
                IsBusy = false;
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task ShowTermsAndConditions()
        {
            try
            {
                // Passes whatever _termsAndConditions holds, which is null if loading has not
                // finished, failed, or found nothing.
                await _navigation.PushAsync(new TermsAndConditionsView(Strings.TermsAndConditionsPageTitle, _termsAndConditions));
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// The executer shows the server's message when a call fails; a failed checkout also opens
        /// the summary in its failed state, from where the user can retry.
        /// </summary>
        private async Task Confirm()
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                // The picked state overrides the cart's billing state only when both exist; with
                // no billing info, the selection is not applied.
                if (CheckoutCart.BillingInfo != null && SelectedState != null)
                {
                    CheckoutCart.BillingInfo.State = SelectedState.Abbreviations;
                }
                var executer = new MobileApiRequestExecuter();

                if (_processSchedulePaymentCommand != null)
                {
                    var result = await executer.ProcessSchedulePayment(_processSchedulePaymentCommand);
                    // Each branch clears IsBusy right after its call and before any page is
                    // pushed, so the page is usable again on return.
                    IsBusy = false;
                    if (result != null)
                    {
                        // The confirmation number is text. If it does not parse as a long,
                        // TryParse leaves 0, and the summary shows transaction id 0; "12345"
                        // becomes 12345.
                        long.TryParse(_processSchedulePaymentCommand.ConfirmationNumber, out long confirmationNumber);
                        // The ProcessSchedulePayment result is only tested for null; the summary
                        // is built from the cart total and the payment method instead.
                        var response = new CheckoutCartResponseModel
                        {
                            Amount = CheckoutCart.TotalAmount,
                            TransactionId = confirmationNumber,
                            PaymentMethod = new CheckoutPaymentMethodModel { WalletId = PaymentMethod.WalletId, LastFour = PaymentMethod.LastFour }
                        };
                        await _navigation.PushAsync(new TransactionSummaryView(WithCart(response), null));
                    }
                }
                else if (IsScheduled)
                {
                    // A null response pushes nothing; per the note on Confirm, the executer has
                    // already shown the message.
                    var response = await executer.SchedulePayment(SchedulePaymentCommand);
                    IsBusy = false;
                    if (response != null)
                    {
                        await _navigation.PushAsync(new ScheduleSummaryView(response));
                    }
                }
                else
                {
                    var result = await executer.CheckoutCart(CheckoutCart);
                    IsBusy = false;
                    // Status picks the branch. On success Data is cast to the checkout response;
                    // on failure Error goes to the summary in its failed state.
                    if (result.Status)
                    {
                        await _navigation.PushAsync(new TransactionSummaryView(WithCart((CheckoutCartResponseModel)result.Data), null));
                    }
                    else
                    {
                        await _navigation.PushAsync(new TransactionSummaryView(null, result.Error));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception lands here, a failed push included; IsBusy is reset so the button
                // works again.
                IsBusy = false;
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// The server's reply does not carry the account; the summary needs it to offer autopay.
        /// </summary>
        private CheckoutCartResponseModel WithCart(CheckoutCartResponseModel response)
        {
            // Changes and returns the same instance: the response reaches TransactionSummaryView
            // with these six cart fields overwritten.
            response.AccountNumber = CheckoutCart.AccountNumber;
            response.WalletId = CheckoutCart.WalletId;
            response.ConfId = CheckoutCart.ConfId;
            response.EntityId = CheckoutCart.EntityId;
            response.IsEntityDueUponReceipt = CheckoutCart.IsEntityDueUponReceipt;
            response.IsController = CheckoutCart.IsController;
            return response;
        }
        #endregion
    }
}
