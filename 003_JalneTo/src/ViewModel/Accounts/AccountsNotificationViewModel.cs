/*
 * Builds the notification list each time its command runs, by reloading accounts, then autopays,
 * then saved cards. Items that qualify become AccountNotification rows, and the rows are published
 * sorted by date, newest first. IsBusy is raised for the whole load and lowered on success or
 * failure. Any exception throws away the rows built so far and shows the generic error dialog
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Logic.Repository;
using JalneTo.Resources;
using JalneTo.Utility;

namespace JalneTo.ViewModel.Accounts
{
    /// <summary>
    /// One row of the notifications page.
    /// </summary>
    public class AccountNotification
    {
        public NotificationModelEnum Type { get; set; }
        public string Message { get; set; }
        public DateTime? Date { get; set; }
    }

    /// <summary>
    /// View model for the account notifications. There is no notification service, so they are
    /// gathered from the user's data: bills with a due date, autopays that were disabled, and cards
    /// that have expired or expire within a month. Newest first.
    /// </summary>
    public class AccountsNotificationViewModel : BaseViewModel
    {
        private List<AccountNotification> _accountNotifications = null;
        private bool _isBusy = false;

        public ICommand OnScreenAppearedCommand { get; private set; }

        public List<AccountNotification> AccountNotifications
        {
            get { return _accountNotifications; }
            set { SetValue(ref _accountNotifications, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }

        public AccountsNotificationViewModel()
        {
            // Each run reloads all three sources and replaces the whole list, so nothing from an
            // earlier run carries over.
            OnScreenAppearedCommand = new Command(async (obj) => await OnScreenAppeared());
        }

        private async Task OnScreenAppeared()
        {
            try
            {
                IsBusy = true;
                var notifications = new List<AccountNotification>();

                var accountRepository = new AccountRepository();
                await accountRepository.ReloadAccounts();
                foreach (var account in accountRepository.GetAccounts())
                {
                    // An account gives a bill-due row only when it has an e-bill id and its
                    // DueDate string parses as a date under the current culture; otherwise it is
                    // skipped without a message.
                    if (account.EbillId != null && DateTime.TryParse(account.DueDate, out DateTime dueDate))
                    {
                        notifications.Add(new AccountNotification { Type = NotificationModelEnum.BillDue, Date = dueDate, Message = $"{account.EntityName} {Strings.LabelTextAccountHash} {account.AccountNum}" });
                    }
                }

                var autopaysRepository = new AutopaysRepository();
                await autopaysRepository.ReloadAutopays();
                foreach (var autopay in autopaysRepository.GetAutopays())
                {
                    string message = $"{autopay.EntityName} {Strings.LabelTextAccountHash} {autopay.AccountNumber}";
                    // Only autopays that are inactive and carry a reason are reported; the reason
                    // is appended after the account text, and RunDate becomes the row's date.
                    if (!autopay.IsActive && !string.IsNullOrEmpty(autopay.Inactive_Reason))
                    {
                        notifications.Add(new AccountNotification { Type = NotificationModelEnum.AutopayFailed, Date = autopay.RunDate, Message = $"{message}: {autopay.Inactive_Reason}" });
                    }
                }

                var walletRepository = new WalletRepository();
                await walletRepository.ReloadPaymentMethods();
                // A null wallet result or a null card list gives no card rows rather than an
                // error.
                var cards = walletRepository.GetPaymentMethods()?.CardDetails;
                if (cards != null)
                {
                    foreach (var card in cards)
                    {
                        // Expiry is taken as the last day of the card's month, for example month 6
                        // gives day 30.
                        var expiry = new DateTime(card.ExpirationYear, card.ExpirationMonth, DateTime.DaysInMonth(card.ExpirationYear, card.ExpirationMonth));
                        // AddMonths clamps to month end, so today plus one month never falls
                        // before that last day while today is still in the previous month. On 31
                        // May it gives 30 June, which is not earlier, so a June card first appears
                        // on 1 June and stays listed after it expires.
                        if (expiry < DateTime.Today.AddMonths(1))
                        {
                            notifications.Add(new AccountNotification { Type = NotificationModelEnum.CardExpires, Date = expiry, Message = $"**** {card.LastFour} {Strings.CardLabelTextExpires} {expiry:MM/yyyy}" });
                        }
                    }
                }

                // Nullable dates sort with null lowest, so descending order puts any row without a
                // date last.
                AccountNotifications = notifications.OrderByDescending(notification => notification.Date).ToList();
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
