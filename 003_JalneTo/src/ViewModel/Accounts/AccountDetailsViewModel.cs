/*
 * Drives the page for one bill. It loads the bill on appearance until a load succeeds, exposes
 * flags the page shows or hides parts by, and navigates to the messages, meter readings and pay by
 * text pages. eBillId picks the bill. An accountId above zero enables removal. A userAccount, when
 * given, enables pay by text and supplies a fallback phone number. Server calls go through
 * MobileApiRequestExecuter with this page's navigation, IsBusy is set around each call, and any
 * exception shows the generic error dialog with its stack trace.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Logic.Commands.Account;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.Accounts;

namespace JalneTo.ViewModel.Accounts
{
    /// <summary>
    /// View model for one bill: its details, the biller's phone, the bill messages and meter
    /// readings, pay by text, and removing the account (only when opened from the account list,
    /// which passes the account).
    /// </summary>
    public class AccountDetailsViewModel : BaseViewModel
    {
        private INavigation _navigation = null;
        private long _eBillId;
        private long _accountId;
        private UserAccountsModel _userAccount = null;
        private BillingDetailsModel _billingDetails = null;
        private string _phoneNumber = null;
        private bool _hasMessages = false;
        private bool _hasMeterReadings = false;
        private bool _isBusy = false;

        public ICommand OnPageAppearedCommand { get; private set; }
        public ICommand ShowInfoCommand { get; private set; }
        public ICommand PayByTextCommand { get; private set; }
        public ICommand RemoveAccountCommand { get; private set; }

        public BillingDetailsModel BillingDetails
        {
            get { return _billingDetails; }
            set { SetValue(ref _billingDetails, value); }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { SetValue(ref _phoneNumber, value); }
        }

        public bool HasMessages
        {
            get { return _hasMessages; }
            set { SetValue(ref _hasMessages, value); }
        }

        public bool HasMeterReadings
        {
            get { return _hasMeterReadings; }
            set { SetValue(ref _hasMeterReadings, value); }
        }

        /// <summary>
        /// Fixed at construction, so no change notification is ever raised for it.
        /// </summary>
        public bool IsPayByTextVisible
        {
            get { return _userAccount != null; }
        }

        /// <summary>
        /// Fixed at construction like IsPayByTextVisible.
        /// </summary>
        public bool IsRemoveAccountVisible
        {
            get { return _accountId > 0; }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }

        public AccountDetailsViewModel(INavigation navigation, long eBillId, long accountId, UserAccountsModel userAccount)
        {
            _navigation = navigation;
            _eBillId = eBillId;
            _accountId = accountId;
            _userAccount = userAccount;

            // Command does not await its delegate, so each method catches its own exceptions
            // rather than letting them escape unobserved.
            OnPageAppearedCommand = new Command(async (obj) => await OnPageAppeared());
            ShowInfoCommand = new Command(async (obj) => await ShowMessages());
            PayByTextCommand = new Command(async (obj) => await PayByText());
            RemoveAccountCommand = new Command(async (obj) => await RemoveAccount());
        }

        /// <summary>
        /// Exposed as a method rather than a command, and it does nothing until the details have
        /// loaded.
        /// </summary>
        public async Task ViewMeterReadingDetails()
        {
            if (BillingDetails != null)
            {
                await _navigation.PushAsync(new MeterReadingDetailsView(BillingDetails));
            }
        }

        private async Task OnPageAppeared()
        {
            // Loaded once; coming back from the messages, meter or pay by text page keeps it.
            if (BillingDetails != null || IsBusy)
                return;

            // Because of the IsBusy guard, an appearance during a load does not start a second
            // request.
            try
            {
                IsBusy = true;
                // A null result means the executer has already reported the failure.
                var billingDetails = await new MobileApiRequestExecuter(_navigation).GetAccountDetails(new AccountDetailsCommand { EbillId = _eBillId });
                IsBusy = false;
                if (billingDetails != null)
                {
                    // Prefers the biller's public phone, then the account's phone, and stays null
                    // when neither exists.
                    PhoneNumber = billingDetails.Entity?.PublicPhone ?? _userAccount?.PhoneNumber;
                    // True only when the message list exists and has at least one entry.
                    HasMessages = billingDetails.Ebills?.Messages != null && billingDetails.Ebills.Messages.Any();
                    HasMeterReadings = billingDetails.GraphsData != null && billingDetails.GraphsData.Any();
                    // Assigned last, and only on success, because a non-null BillingDetails is
                    // what stops later loads. After a null result it stays null, so the next
                    // appearance tries again.
                    BillingDetails = billingDetails;
                }
            }
            catch (Exception ex)
            {
                // Reset here too, because the exception can come before IsBusy was cleared after
                // the call.
                IsBusy = false;
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task ShowMessages()
        {
            try
            {
                if (HasMessages)
                {
                    // BillingDetails is non-null here, since HasMessages is only set true in the
                    // same success branch that assigns it.
                    await _navigation.PushAsync(new AccountMessageView(BillingDetails.Ebills.Messages.ToList()));
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task PayByText()
        {
            try
            {
                if (_userAccount != null)
                {
                    await _navigation.PushAsync(new AddPayByTextPaymentMethodsView(_userAccount));
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task RemoveAccount()
        {
            try
            {
                // Returns without a request when there is no account id or the user declines the
                // confirmation, which has an empty title.
                if (!IsRemoveAccountVisible || !await Dialog.ShowConfirmationDialog(string.Empty, Strings.MessageTextAreYouSureRemoveAccount))
                    return;

                IsBusy = true;
                bool isRemoved = await new MobileApiRequestExecuter(_navigation).RemoveAccount(new RemoveAccountCommand { AccountId = _accountId });
                IsBusy = false;
                // On false the page stays open and nothing more is shown from here.
                if (isRemoved)
                {
                    // The account list reloads when it appears again.
                    await _navigation.PopAsync();
                    // Shown after the pop, so the message appears over the page underneath.
                    await Dialog.ShowInformationDialog(Strings.MessageTextYourChangesSavedSuccessfully);
                }
            }
            catch (Exception ex)
            {
                // Cleared here because the exception may come from the removal call, before IsBusy
                // was reset.
                IsBusy = false;
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
