/*
 * Backs a page for editing one pending scheduled payment. The model is passed in, and Amount
 * starts from its Total_To_Account. When the fee command fires with a new amount, the fee is
 * requested from the scheduled payment API and written back into the model's Fees and
 * Total_Plus_Fees. Update sends the edited model to the API and returns to the previous page when
 * the API reports success, while Cancel simply goes back. Errors in any of these are shown in an
 * error dialog with the stack trace.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using JalneTo.Api;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Logic.Models.Autopay;
using JalneTo.Logic.Models.Payment;
using JalneTo.Logic.Repository;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.Payment;
using Xamarin.Forms;

namespace JalneTo.ViewModel.AutoPay
{
    public class EditPendingPaymentViewModel : BaseViewModel
    {
        #region Properties
        private bool _IsBusy;
        private double _amount;

        /// <summary>
        /// USed for busy indicator
        /// </summary>
        public bool IsBusy
        {
            get => _IsBusy;
            set => SetValue(ref _IsBusy, value);
        }
        /// <summary>
        /// For Amount
        /// </summary>
        public double Amount
        {
            get => _amount;
            set => SetValue(ref _amount, value);
        }

        /// <summary>
        /// The same object the caller passed in: fee results are written into it, and Update builds
        /// its edit command from it.
        /// </summary>
        private PendingPaymentModel _PendingPayments;
        /// <summary>
        /// Object of pending payment model
        /// </summary>
        public PendingPaymentModel PendingPaymentModel
        {
            get => _PendingPayments;
            set => SetValue(ref _PendingPayments, value);
        }

        #region Bindable Commands
        private ICommand _UpdateCommand;
        /// <summary>
        /// Update pending payment details
        /// </summary>
        public ICommand UpdateCommand
        {
            get => _UpdateCommand;
            set => SetValue(ref _UpdateCommand, value);
        }

        private ICommand _CancelCommand;
        /// <summary>
        /// User wants to cancel the updation operation
        /// </summary>
        public ICommand CancelCommand
        {
            get => _CancelCommand;
            set => SetValue(ref _CancelCommand, value);
        }

        private ICommand _FeeCalculateCommand;
        /// <summary>
        /// Get fees calculation 
        /// </summary>
        public ICommand FeeCalculateCommand
        {
            get => _FeeCalculateCommand;
            set => SetValue(ref _FeeCalculateCommand, value);
        }

        #endregion

        #endregion

        INavigation _navigation = null;
        public EditPendingPaymentViewModel(PendingPaymentModel pendingPaymentModel, INavigation navigation)
        {
            _navigation = navigation;
            // The model must not be null, since the next statement reads its Total_To_Account.
            _PendingPayments = pendingPaymentModel;

            //initialize the editable amount with the processing amount
            Amount = _PendingPayments.Total_To_Account;

            _CancelCommand = new Command(async (obj) => await Cancel(obj));
            _UpdateCommand = new Command(async (obj) => await Update(obj));
            // UpdateCommand runs Update; FeeCalculateCommand requests fees through
            // GetFeesCalculation, using the command parameter as the amount.
            _FeeCalculateCommand = new Command(async (obj) => await GetFeesCalculation(_PendingPayments.Confirmation_Num, Convert.ToDouble(obj)));
        }
        private async Task Update(object data)
        {
            try
            {
                var _walletRepository = new WalletRepository();
                // The wallet is looked up by the model's Wallet_Id before the edit is sent. Its
                // LastFour supplies the payment method name below, and a null wallet leaves that
                // name null.
                PaymentMethodBaseModel wallet = await _walletRepository.GetPaymentMethodByWalletID(PendingPaymentModel.Wallet_Id);


                EditPendingPaymentCommand command = new EditPendingPaymentCommand(_PendingPayments);
                AutopayCommandInvoker invoker = new AutopayCommandInvoker();
                // A false result leaves the page open without any message. Only true goes on to
                // build the cart summary and pop the page.
                bool result = await new ScheduledPaymentApiRequestExecuter().EditPendingPayments(command);
                if (result)
                {
                    CheckoutCartResponseModel checkoutCart = new CheckoutCartResponseModel()
                    {
                        AccountNumber = PendingPaymentModel.Account_Num,
                        Amount = command.Amount,
                        ConfId = (int)PendingPaymentModel.Conf_Id,
                        EntityId = PendingPaymentModel.Entity_Id,
                        IsController = true,
                        TransactionId = PendingPaymentModel.Confirmation_Num,
                        WalletId = PendingPaymentModel.Wallet_Id,
                        PaymentMethod = new CheckoutPaymentMethodModel()
                        {
                            WalletId = PendingPaymentModel.Wallet_Id,
                            WalletName = wallet?.LastFour
                        }
                    };
                    await _navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
        private async Task Cancel(object data)
        {
            try
            {
                // Leaves the page without calling the API. Fee values already written into the
                // shared model stay in that object.
                await _navigation.PopAsync();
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

        /// <summary>
        /// Requests the fee for a new amount and updates the model. Passing the value already held
        /// in Amount returns at once, so repeated triggers with an unchanged value make no API
        /// call. Because Amount is updated before the request, a failed request is not retried for
        /// that same value.
        /// </summary>
        public async Task GetFeesCalculation(long confirmationNumber, double amount)
        {
            try
            {
                if (Amount == amount)
                    return;

                Amount = amount;

                ShowAPIIndicator();

                CalculateFeesCommand calculateFeesCommand = new CalculateFeesCommand()
                {
                    Amount = amount,
                    Confirmation_Number = confirmationNumber
                };

                AutopayCommandInvoker invoker = new AutopayCommandInvoker();
                double result = await new ScheduledPaymentApiRequestExecuter().CalculateFees(calculateFeesCommand);
                // A result of 0 is treated as no fee and leaves the model's fee fields as they
                // were.
                if (result != 0)
                {
                    var fees = result;
                    // Example: an amount of 50 with a returned fee of 2.5 sets Fees to 2.5 and
                    // Total_Plus_Fees to 52.5.
                    PendingPaymentModel.Total_Plus_Fees = amount + fees;
                    PendingPaymentModel.Fees = fees;
                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
            finally
            {
                // Runs on every exit, including the early return and the error path, so IsBusy
                // always ends false.
                HideAPIIndicator();
            }
        }
    }
}
