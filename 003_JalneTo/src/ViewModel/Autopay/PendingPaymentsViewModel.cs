/*
 * Backs the list of scheduled payments that have not yet run and handles the four actions on each
 * row: pay now, edit, delete and show info. Pay now looks up the row's wallet payment method and
 * account in local repositories, builds a cart on the server, and confirms it with the scheduled
 * amount and wallet. It then opens the payment confirmation page with everything collected. Delete
 * asks for confirmation, calls the scheduled-payment API and removes the row only on success.
 * RefreshPendingPaymentsList replaces the whole collection with a fresh copy from the server.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Logic.Commands;
using JalneTo.Logic.Commands.Authentication;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Logic.Commands.Payment;
using JalneTo.Logic.Models;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Logic.Models.Autopay;
using JalneTo.Logic.Models.Payment;
using JalneTo.Logic.Repository;
using JalneTo.ViewModel.UserControls;
using JalneTo.Api;
using JalneTo.Utility;
using JalneTo.View.AutoPay;
using JalneTo.Resources;
using JalneTo.View.Payment;

namespace JalneTo.ViewModel.AutoPay
{
    /// <summary>
    /// Row commands receive the tapped PendingPaymentModel as their parameter. Both constructors
    /// wire the same four commands and differ only in whether the list starts filled or empty.
    /// </summary>
    public class PendingPaymentsViewModel : BaseViewModel
    {
        private bool _IsBusy;
        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                SetValue(ref _IsBusy, value);
            }
        }
        /// <summary>
        /// Bound list of rows. Delete changes it in place, while RefreshPendingPaymentsList
        /// replaces it through the setter so a change notification is raised.
        /// </summary>
        private ObservableCollection<PendingPaymentModel> _PendingPaymentsList;
        public ObservableCollection<PendingPaymentModel> PendingPaymentsList
        {
            get
            {
                return _PendingPaymentsList;
            }
            set
            {
                SetValue(ref _PendingPaymentsList, value);
            }
        }

        #region Constructors

        INavigation _navigation = null;
        public PendingPaymentsViewModel(List<PendingPaymentModel> pendingPaymentsList,INavigation navigation)
        {
            // Copies the given items into a new ObservableCollection, so later changes to the
            // caller's list do not show up here.
            _PendingPaymentsList = new ObservableCollection<PendingPaymentModel>(pendingPaymentsList);

            this.PayNowCommand = new Command(async (obj) => await PayNow(obj));
            this.EditCommand = new Command(async (obj) => await Edit(obj));
            this.DeleteCommand = new Command(async (obj) => await Delete(obj));
            this.ShowInfoCommand = new Command(async (obj) => await ShowInfo());
            _navigation = navigation;
        }

        /// <summary>
        /// Starts empty; rows arrive when RefreshPendingPaymentsList is called.
        /// </summary>
        public PendingPaymentsViewModel(INavigation navigation)
        {
            _PendingPaymentsList = new ObservableCollection<PendingPaymentModel>();

            this.PayNowCommand = new Command(async (obj) => await PayNow(obj));
            this.EditCommand = new Command(async (obj) => await Edit(obj));
            this.DeleteCommand = new Command(async (obj) => await Delete(obj));
            this.ShowInfoCommand = new Command(async (obj) => await ShowInfo());
            _navigation = navigation;
        }
        #endregion
        public ICommand PayNowCommand { get; set; }
        public ICommand EditCommand { get; set; }
        public ICommand DeleteCommand { get; set; }
        public ICommand ShowInfoCommand { get; set; }

        #region Command methods
        /// <summary>
        /// Opens the info page. The finally clears IsBusy even though this method never sets it.
        /// </summary>
        private async Task ShowInfo()
        {
            try
            {
                ShowInfoView pendingPaymentView = new ShowInfoView();
                await _navigation.PushAsync(pendingPaymentView);
            }
            catch (Exception ex)
            {
                 await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
            finally
            {
                HideAPIIndicator();
            }
        }

        /// <summary>
        /// Data path: row, then wallet payment method and account from the repositories, then a
        /// CheckoutCartCommand kept for the confirmation page, then BuildCart, ConfirmCart and
        /// navigation. A null ConfirmCart response ends the method with no page and no message. An
        /// exception at any step, including a parameter that is not a PendingPaymentModel, shows
        /// the generic error dialog.
        /// </summary>
        private async Task PayNow(object data)
        {
            try
            {
                ShowAPIIndicator();

                PendingPaymentModel paymentModel = data as PendingPaymentModel;

                WalletRepository obj = new WalletRepository();
                var paymentMethod = await obj.GetPaymentMethodByWalletID(paymentModel.Wallet_Id);

                AccountRepository _accountRepositroy = new AccountRepository();
                UserAccountsModel userAccounts = await _accountRepositroy.GetAccountsAccountNumberAndEntityID(paymentModel.Account_Num, paymentModel.Entity_Id);

                PaymentCommandInvoker _paymentInvoker = new PaymentCommandInvoker();
                // Payment summary for the confirmation page, built from the scheduled row plus
                // account details. BillingInfo.Name joins first and last name with a space, so
                // "Ann" and "Lee" give "Ann Lee".
                CheckoutCartCommand checkoutCart = new CheckoutCartCommand()
                {
                    AccountNumber = paymentModel.Account_Num,
                    Amount = paymentModel.Total_To_Account,
                    ConfId = (int)paymentModel.Conf_Id,
                    EntityId = paymentModel.Entity_Id,
                    WalletId = paymentModel.Wallet_Id,
                    TotalAmount = paymentModel.Total_Plus_Fees,
                    BillingInfo = new ConfirmCartBillingInfoModel
                    {
                        Address = userAccounts.ServiceAddress,
                        Name = string.Format("{0} {1}", paymentModel.Bill_Firstname, paymentModel.Bill_Lastname)
                    },
                    IsController = userAccounts.IsController,
                    IsEntityDueUponReceipt = userAccounts.IsEntityDueUponReceipt,
                    ServiceAddress = userAccounts.ServiceAddress
                };

                // If BuildCart returns null, the assignment below throws and the catch shows the
                // error dialog.
                ConfirmCartCommand command = await BuildCart(userAccounts);

                // The wallet and amount come from the scheduled payment, not from what BuildCart
                // returned; the server adds the fee to the amount.
                command.WalletId = paymentMethod.WalletId;
                command.Amount = paymentModel.Total_To_Account;

                ConfirmCartResponseModel result = await new MobileApiRequestExecuter().ConfirmCart(command);

                if (result != null)
                {
                    // Carries the scheduled payment's confirmation number as text, so the
                    // confirmation page works on this existing schedule.
                    ProcessSchedulePaymentCommand processCommand = new ProcessSchedulePaymentCommand()
                    {
                        ConfirmationNumber = paymentModel.Confirmation_Num.ToString(),
                    };
                    ConfirmCartResponseModel confirmCart = result;

                    // The page receives the payment method, the display cart, the server's confirm
                    // response, the schedule command and the original row.
                    ConfirmPaymentView navigatPage = new ConfirmPaymentView(paymentMethod, checkoutCart, confirmCart, processCommand, paymentModel);
                    await _navigation.PushAsync(navigatPage);
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
            finally
            {
                HideAPIIndicator();
            }
        }

        /// <summary>
        /// Asks the server to start a cart using the account number, ConfPaymentTypeId and entity
        /// id, then turns the reply into a ConfirmCartCommand. Editability, amount and fee
        /// disclosure come from the server; everything else comes from the local account record.
        /// Returns null when the server returns nothing, or when the call throws, after an error
        /// dialog.
        /// </summary>
        private async Task<ConfirmCartCommand> BuildCart(UserAccountsModel accountDetails)
        {
            try
            {
                ShowAPIIndicator();

                PaymentCommandInvoker _paymentInvoker = new PaymentCommandInvoker();
                BuildCartCommand cartCommand = new BuildCartCommand()
                {
                    AccountNumber = accountDetails.AccountNum,
                    ConfId = accountDetails.ConfPaymentTypeId,
                    EntityId = accountDetails.EntityId
                };

                BuildCartResponseModel result = await new MobileApiRequestExecuter().BuildCart(cartCommand);

                HideAPIIndicator();

                if (result != null)
                {
                    var resultData = result;
                    ConfirmCartCommand confirmCart = new ConfirmCartCommand
                    {
                        AccountNumber = accountDetails.AccountNum,
                        ServiceAddress = accountDetails.ServiceAddress,
                        ConfId = accountDetails.ConfPaymentTypeId,
                        EntityId = accountDetails.EntityId,
                        IsEntityDueUponReceipt = accountDetails.IsEntityDueUponReceipt,
                        IsController = accountDetails.IsController,
                        IsAmountEditable = resultData.CanEditAmount,
                        Amount = resultData.Amount,
                        EntityName = accountDetails.EntityName,
                        PhoneNumber = accountDetails.PhoneNumber,
                        FeeDisclosure = resultData.FeeDisclosure,
                    };
                    return confirmCart;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Passes the row to the edit page as is. A parameter that is not a PendingPaymentModel
        /// reaches the page as null.
        /// </summary>
        private async Task Edit(object data)
        {
            try
            {
                PendingPaymentModel pendingModel = data as PendingPaymentModel;
                EditPendingPayment navigatPage = new EditPendingPayment(pendingModel);
                await _navigation.PushAsync(navigatPage);
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Nothing changes unless the user confirms and the server reports success. A failed delete
        /// leaves the row in place without a message, because DeletePendingPayments returns false
        /// for errors.
        /// </summary>
        private async Task Delete(object data)
        {
            try
            {
                var dialogresult = await Dialog.ShowConfirmationDialog(Strings.PendingPaymentDeleteConfirmationTitle, Strings.DeletePendingPaymentMessage, Strings.ButtonDeleteTitle, Strings.ButtonCancelTitle);
                if (dialogresult)
                {
                    if (await DeletePendingPayments(data as PendingPaymentModel))
                    {
                        // Removing from the ObservableCollection updates the bound list without a
                        // reload.
                        _PendingPaymentsList.Remove(data as PendingPaymentModel);
                    }
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
            finally
            {
                HideAPIIndicator();
            }
        }
        #endregion

        #region Service method
        /// <summary>
        /// Sends the row's confirmation number as text to the delete endpoint and returns the
        /// server's boolean. Any exception becomes false, so callers cannot tell a server refusal
        /// from a failure.
        /// </summary>
        private async Task<bool> DeletePendingPayments(PendingPaymentModel pendingPayment)
        {
            try
            {
                ShowAPIIndicator();

                AutopayCommandInvoker _invoker = new AutopayCommandInvoker();
                bool result = await new ScheduledPaymentApiRequestExecuter().DeletePendingPayments(pendingPayment.Confirmation_Num.ToString());

                HideAPIIndicator();

                if (result)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                HideAPIIndicator();
                return false;
            }
        }

        private async Task ReloadPendingPayments()
        {
            try
            {
                ShowAPIIndicator();

                AutopayCommandInvoker _invoker = new AutopayCommandInvoker();

                List<PendingPaymentModel> result = await new ScheduledPaymentApiRequestExecuter().GetPendingPayments();

                if (result != null)
                {
                    _PendingPaymentsList = new ObservableCollection<PendingPaymentModel>(result);
                }

                HideAPIIndicator();
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// A plain flag, not a counter. One HideAPIIndicator clears it no matter how many
        /// ShowAPIIndicator calls came before, as happens when BuildCart runs inside PayNow.
        /// </summary>
        private void ShowAPIIndicator()
        {
            this.IsBusy = true;
        }

        private void HideAPIIndicator()
        {
            this.IsBusy = false;
        }
        #endregion

        /// <summary>
        /// Public entry point for the view to reload rows. Assigning through the property raises a
        /// change so the bound list redraws, and a null reply keeps the current rows.
        /// </summary>
        public async Task RefreshPendingPaymentsList()
        {
            try
            {
                ShowAPIIndicator();

                AutopayCommandInvoker _invoker = new AutopayCommandInvoker();
                List<PendingPaymentModel> result = await new ScheduledPaymentApiRequestExecuter().GetPendingPayments();

                if (result != null)
                {
                    this.PendingPaymentsList = new ObservableCollection<PendingPaymentModel>(result);
                }

                HideAPIIndicator();
            }
            catch (Exception ex)
            {
                HideAPIIndicator();
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
