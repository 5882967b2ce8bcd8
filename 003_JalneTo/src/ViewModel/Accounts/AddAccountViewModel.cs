/*
 * Adds an account for one biller. The command locates the account by trimmed number, biller id,
 * bill type and business name. It then either adds the account directly or, when the account
 * already has other payers, asks whether to take it over, adds it with that answer and, if the
 * user agreed, files a take-over request. IsBusy both blocks a second concurrent run and drives
 * the busy indicator. It is cleared before opening the success page, and also on any exception,
 * which shows the generic error dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Logic.Commands.Account;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.Accounts;
using JalneTo.View.UserPopups;
using JalneTo.ViewModel.AutoPay;

namespace JalneTo.ViewModel.Accounts
{
    /// <summary>
    /// View model for adding an account of one biller. Once an account number and a bill type are
    /// given, the account is located and added: on its own, or beside the payers it already has
    /// (taking it over when the user agrees). Success opens AddAccountSuccessView.
    /// </summary>
    public class AddAccountViewModel : BaseViewModel
    {
        private INavigation _navigation = null;
        private EntityModel _entity = null;
        private string _accountNumber = null;
        private string _businessName = null;
        private BillTypeModel _selectedBillType = null;
        private bool _isBusy = false;

        public ICommand CheckAccountNumberExistsCommand { get; private set; }

        public EntityModel Entity
        {
            get { return _entity; }
        }

        public IEnumerable<BillTypeModel> BillTypes
        {
            // Reads straight from the entity given to the constructor; the constructor relies on
            // it to preselect a lone bill type.
            get { return _entity.BillTypes; }
        }

        public string AccountNumber
        {
            get { return _accountNumber; }
            set { SetValue(ref _accountNumber, value); }
        }

        public string BusinessName
        {
            get { return _businessName; }
            set { SetValue(ref _businessName, value); }
        }

        public BillTypeModel SelectedBillType
        {
            get { return _selectedBillType; }
            set { SetValue(ref _selectedBillType, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }

        public AddAccountViewModel(INavigation navigation, EntityModel entity)
        {
            _navigation = navigation;
            _entity = entity;
            // A biller with a single bill type needs no choice.
            if (BillTypes != null && BillTypes.Count() == 1)
            {
                _selectedBillType = BillTypes.First();
            }
            CheckAccountNumberExistsCommand = new Command(async (obj) => await CheckAccountNumberExists());
        }

        private async Task CheckAccountNumberExists()
        {
            // Runs on every unfocus and bill type change: it waits until both are given, and a
            // check already running is not started twice.
            if (IsBusy || string.IsNullOrWhiteSpace(AccountNumber) || SelectedBillType == null)
                return;

            try
            {
                IsBusy = true;
                // One executer is shared by the locate, add and take-over calls of a single
                // attempt.
                var mobileApiRequestExecuter = new MobileApiRequestExecuter(_navigation);
                // The trimmed number in this command is reused by the add call, the take-over
                // request and the success page, so all of them see the same value.
                var locateAccountCommand = new LocateAccountCommand
                {
                    AccountNumber = AccountNumber.Trim(),
                    EntityId = _entity.EntityId,
                    BillType = SelectedBillType,
                    BusinessName = BusinessName
                };

                // A null result means the executer has already shown the server's message.
                LocateAccountModel locatedAccount = await mobileApiRequestExecuter.LocateAccount(locateAccountCommand);
                if (locatedAccount == null)
                {
                    // Clearing IsBusy here matters: otherwise the guard at the top would block
                    // every later attempt.
                    IsBusy = false;
                    return;
                }

                bool isAdded;
                if (locatedAccount.OtherPayers)
                {
                    // Asked before adding, because the add call itself carries the take-over flag.
                    bool takeOver = await AskAccountTakeOver();
                    isAdded = await mobileApiRequestExecuter.AddAccountWithPayers(new AccountsWithPayersCommand
                    {
                        EbillId = locatedAccount.AccountDetails.EbillId,
                        ServiceAddress = locatedAccount.AccountDetails.ServiceAddress,
                        TakeOver = takeOver
                    });
                    // The take-over request is sent only after a successful add with consent. Its
                    // result then replaces isAdded, so a failed take-over keeps the user on this
                    // page even though the add succeeded.
                    if (isAdded && takeOver)
                    {
                        isAdded = await mobileApiRequestExecuter.CreateAccountTakeOver(new AccountTakeOverCommand
                        {
                            AccountNumber = locateAccountCommand.AccountNumber,
                            ConfId = SelectedBillType.Id,
                            EntityId = _entity.EntityId,
                            PrimaryWalletId = 0
                        });
                    }
                }
                else
                {
                    isAdded = await mobileApiRequestExecuter.AddNewAccount(new AddAccountCommand { LocateAccountCommand = locateAccountCommand });
                }
                // Cleared before navigating, so the indicator is gone when the success page opens.
                IsBusy = false;

                if (isAdded)
                {
                    await _navigation.PushAsync(new AddAccountSuccessView(new AddAccountSuccessModel
                    {
                        AccountNumber = locateAccountCommand.AccountNumber,
                        BillType = SelectedBillType,
                        EntityId = _entity.EntityId,
                        EntityName = _entity.Name
                    }));
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Asks in the take-over popup whether the user takes control of the account; closing the
        /// popup without OK means no.
        /// </summary>
        private async Task<bool> AskAccountTakeOver()
        {
            // Whichever of two signals comes first settles the answer: a message from this popup's
            // view model, or the popup disappearing. Because TrySetResult is used, the later
            // signal does nothing.
            var answer = new TaskCompletionSource<bool>();
            var accountTakeOverPopup = new AccountTakeOverPopupView(Strings.AccountTakeOverTitle, Strings.AccountTakeOverMessage);
            var popupViewModel = (AccountTakeOverPopupViewModel)accountTakeOverPopup.BindingContext;
            // The source argument limits this to the popup's own view model, so messages with the
            // same title from other senders are ignored.
            MessagingCenter.Subscribe<AccountTakeOverPopupViewModel>(this, Strings.AccountTakeOverTitle,
                (sender) => answer.TrySetResult(sender.DialogResult), popupViewModel);
            // DialogResult is read when the popup closes, so whatever the view model holds at that
            // moment becomes the answer.
            accountTakeOverPopup.Disappearing += (sender, e) => answer.TrySetResult(popupViewModel.DialogResult);

            await PopupNavigation.PushAsync(accountTakeOverPopup);
            bool takeOver = await answer.Task;
            // Unsubscribing after each answer lets a later attempt subscribe afresh with its own
            // popup.
            MessagingCenter.Unsubscribe<AccountTakeOverPopupViewModel>(this, Strings.AccountTakeOverTitle);
            return takeOver;
        }
    }
}
