/*
 * Runs payment flows end to end. A Phone's Api.State is seeded with a user, the water account and
 * a Visa card, then the test signs in, drives view models through their commands, and checks both
 * the screen reached and the records in Api.State. All reads and writes of Api.State happen inside
 * lock on that object. Helpers at the end open the Pay now and Pending payments pages and wait
 * until their lists have loaded.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Resources;
using JalneTo.Stubs.ApiServer;
using JalneTo.View;
using JalneTo.View.Accounts;
using JalneTo.View.AutoPay;
using JalneTo.View.UserPopups;
using JalneTo.View.Payment;
using JalneTo.ViewModel;
using JalneTo.ViewModel.Accounts;
using JalneTo.ViewModel.AutoPay;
using JalneTo.ViewModel.Payment;
using Xamarin.Forms;
using Xunit;
using HistorySummaryView = JalneTo.View.History.TransactionSummaryView;
using SummaryView = JalneTo.View.Payment.TransactionSummaryView;
using TermsAndConditionsView = JalneTo.View.Payment.TermsAndConditionsView;

namespace JalneTo.Tests
{
    public class PaymentTests
    {
        /// <summary>
        /// This must match an account already present in state.UtilityAccounts, or First throws.
        /// </summary>
        const string AccountNumber = "100200300";

        /// <summary>
        /// A customer with the water account (84.20 due; cards pay 2.5%, at least 1.00) and a Visa
        /// card in the wallet signs in and sees the account on the accounts page.
        /// </summary>
        static async Task<(UtilityAccount Account, Wallet Card, UserAccountsModel Shown)> SignInWithAccountAndCard(Phone phone)
        {
            var state = phone.Api.State;
            UtilityAccount account;
            Wallet card;
            // The user, the account link and the card are added in one locked block.
            lock (state)
            {
                // Email and Password come from Phone's own constants, so phone.SignIn() later
                // matches this user.
                var user = new User { Id = state.NextId(), Email = Phone.Email, Password = Phone.Password, Verified = true, TermsAccepted = true, FirstName = "Ann", LastName = "Lee", Address = "12 Elm Street", City = "Springfield", State = "IL", ZipCode = "62701" };
                state.Users.Add(user);
                account = state.UtilityAccounts.First(a => a.AccountNumber == AccountNumber);
                state.Accounts.Add(new UserAccount { Id = state.NextId(), User = user, Account = account });
                // Expiring two years from the current year keeps the card valid whenever the test
                // runs.
                card = new Wallet
                {
                    Id = state.NextId(), User = user, Type = "card", CardBrand = "Visa", FirstSix = "411111", LastFour = "1111", ExpMonth = 12, ExpYear = DateTime.Today.Year + 2,
                    CardholderName = "Ann Lee", Added = DateTime.Now,
                    Billing = new BillingInfo { FirstName = "Ann", LastName = "Lee", Address = "12 Elm Street", City = "Springfield", State = "IL", Zip = "62701", Email = Phone.Email },
                };
                state.Wallets.Add(card);
            }
            await phone.SignIn();
            var accounts = (AccountsViewModel)(await Phone.WaitFor<AccountsView>()).BindingContext;
            // The list fills in after the page appears, so the test polls until exactly one
            // account is shown.
            await Phone.Until(() => accounts.UserAccountList?.Count == 1);
            return (account, card, accounts.UserAccountList[0]);
        }

        /// <summary>
        /// Taps Pay now on the account and waits for the payment methods to load.
        /// </summary>
        static async Task<SelectPaymentMethodsViewModel> OpenPayNow(UserAccountsModel account)
        {
            var accounts = (AccountsViewModel)(await Phone.WaitFor<AccountsView>()).BindingContext;
            accounts.PayNowCommand.Execute(account);
            var select = (SelectPaymentMethodsViewModel)(await Phone.WaitFor<SelectPaymentMethodsView>()).BindingContext;
            // Waiting for a non-empty list lets callers safely set SelectedPaymentMethodIndex = 0.
            await Phone.Until(() => select.PaymentMethodList?.Count > 0);
            return select;
        }

        [Fact]
        public async Task PayABillNow()
        {
            using var phone = new Phone();
            var (account, card, shown) = await SignInWithAccountAndCard(phone);

            var select = await OpenPayNow(shown);
            // The amount starts at the full balance due.
            Assert.Equal(84.20, select.ConfirmCartCommand.Amount);
            select.SelectedPaymentMethodIndex = 0;
            select.UcRoundedButton.ButtonCommand.Execute(null);

            var confirm = (ConfirmPaymentViewModel)(await Phone.WaitFor<ConfirmPaymentView>()).BindingContext;
            // The fee is 2.5% of 84.20, which is 2.105 rounded to 2.11 and above the 1.00 minimum.
            // The total is 84.20 + 2.11 = 86.31.
            Assert.Equal((2.11, 86.31), (confirm.ConfirmCartResponse.Fee.Amount, confirm.CheckoutCart.TotalAmount));
            confirm.UcRoundedConfirmButton.ButtonCommand.Execute(null);

            var summary = (TransactionSummaryViewModel)(await Phone.WaitFor<SummaryView>()).BindingContext;
            Payment payment;
            lock (phone.Api.State)
            {
                payment = Assert.Single(phone.Api.State.Payments);
                // Paying the full amount leaves a balance of 0, and the stored Total includes the
                // fee.
                Assert.Equal((0m, "SUCCESS", card, 86.31m), (account.Balance, payment.Status, payment.Wallet, payment.Total));
            }
            Assert.True(summary.IsTransactionSuccess);
            // The stored confirmation number is what the summary shows as the transaction id.
            Assert.Equal(payment.ConfirmationNum, summary.CheckoutCartResponse.TransactionId);

            // View more details opens the history summary for this same payment.
            summary.ViewMorePaymentDetailsCommand.Execute(null);
            var history = (await Phone.WaitFor<HistorySummaryView>()).ViewModel;
            Assert.Equal(payment.ConfirmationNum, history.HistoryModel.ConfirmationNum);
        }

        [Fact]
        public async Task ScheduleAPaymentForAFutureDate()
        {
            using var phone = new Phone();
            var (account, _, shown) = await SignInWithAccountAndCard(phone);
            // Five days ahead is past tomorrow, so the date is kept as chosen.
            var date = DateTime.Today.AddDays(5);

            var select = await OpenPayNow(shown);
            select.SchedulePayment = true;
            select.ScheduleDate = date;
            select.SelectedPaymentMethodIndex = 0;
            select.UcRoundedButton.ButtonCommand.Execute(null);
            var confirm = (ConfirmPaymentViewModel)(await Phone.WaitFor<ConfirmPaymentView>()).BindingContext;
            Assert.True(confirm.IsScheduled);
            confirm.UcRoundedConfirmButton.ButtonCommand.Execute(null);

            var summary = (ScheduleSummaryViewModel)(await Phone.WaitFor<ScheduleSummaryView>()).BindingContext;
            Payment payment;
            lock (phone.Api.State)
            {
                payment = Assert.Single(phone.Api.State.Payments);
                // A scheduled payment stays PENDING with the fee left out of Amount, and the
                // balance doesn't change until it is paid.
                Assert.Equal(("PENDING", date, 84.20m, 84.20m), (payment.Status, payment.OrderDate, payment.Amount, account.Balance));
            }
            Assert.Equal(payment.ConfirmationNum, summary.SchedulePaymentResponse.ConfirmationNum);

            var pending = await OpenPendingPayments();
            var row = Assert.Single(pending.PendingPaymentsList);
            // The pending list shows the total with fee, 84.20 + 2.11 = 86.31.
            Assert.Equal((payment.ConfirmationNum, date, 86.31), (row.Confirmation_Num, row.Order_Date, row.Total_Plus_Fees));
        }

        [Fact]
        public async Task EditAScheduledPaymentRecalculatesTheFee()
        {
            using var phone = new Phone();
            var payment = await SignInWithScheduledPayment(phone);
            var pending = await OpenPendingPayments();

            pending.EditCommand.Execute(pending.PendingPaymentsList[0]);
            var page = await Phone.WaitFor<EditPendingPayment>();
            var edit = (EditPendingPaymentViewModel)page.BindingContext;
            // Typing into the amount entry triggers the fee recalculation: 120.00 × 2.5% = 3.00,
            // for a total of 123.00.
            page.FindByName<Entry>("txtAmount").Text = "120.00";
            // The fee updates after the text changes, so the test polls for it.
            await Phone.Until(() => edit.PendingPaymentModel.Fees == 3.00);
            Assert.Equal(123.00, edit.PendingPaymentModel.Total_Plus_Fees);

            edit.UpdateCommand.Execute(null);
            await Phone.WaitFor<PendingPaymentsView>();
            lock (phone.Api.State)
                Assert.Equal((120m, 3m), (payment.Amount, payment.Fee));
            // The pending page reloads after the update, so the new total shows up only after a
            // wait.
            await Phone.Until(() => pending.PendingPaymentsList.SingleOrDefault()?.Total_Plus_Fees == 123.00);
        }

        [Fact]
        public async Task CancelAScheduledPayment()
        {
            using var phone = new Phone();
            await SignInWithScheduledPayment(phone);
            var pending = await OpenPendingPayments();

            pending.DeleteCommand.Execute(pending.PendingPaymentsList[0]);
            await Phone.Until(() => pending.PendingPaymentsList.Count == 0);
            // The last dialog raised must be the delete confirmation message.
            Assert.Equal(Strings.DeletePendingPaymentMessage, TestPhone.Dialogs.Last().Message);
            lock (phone.Api.State)
                Assert.Empty(phone.Api.State.Payments);
        }

        [Fact]
        public async Task PayAScheduledPaymentNow()
        {
            using var phone = new Phone();
            var payment = await SignInWithScheduledPayment(phone);
            var pending = await OpenPendingPayments();

            pending.PayNowCommand.Execute(pending.PendingPaymentsList[0]);
            var confirm = (ConfirmPaymentViewModel)(await Phone.WaitFor<ConfirmPaymentView>()).BindingContext;
            // Paying the 50.00 scheduled payment now gives a fee of 50.00 × 2.5% = 1.25, above the
            // 1.00 minimum, and a total of 51.25.
            Assert.Equal((50.00, 1.25, 51.25), (confirm.CheckoutCart.Amount, confirm.ConfirmCartResponse.Fee.Amount, confirm.CheckoutCart.TotalAmount));
            confirm.UcRoundedConfirmButton.ButtonCommand.Execute(null);

            var summary = (TransactionSummaryViewModel)(await Phone.WaitFor<SummaryView>()).BindingContext;
            Assert.Equal(payment.ConfirmationNum, summary.CheckoutCartResponse.TransactionId);
            lock (phone.Api.State)
                Assert.Equal(("SUCCESS", 84.20m - 50m), (payment.Status, payment.Account.Balance));
        }

        [Fact]
        public async Task PayWithGooglePay()
        {
            using var phone = new Phone();
            var (account, _, shown) = await SignInWithAccountAndCard(phone);
            // GooglePayToken is static, so finally resets it to null to keep later tests from
            // paying with it.
            try
            {
                var select = await OpenPayNow(shown);
                Assert.True(select.ShowGPay);
                // The user closes the first pay sheet unpaid and pays on the second.
                select.GooglePaylCommand.Execute(null);
                // Setting a token before the second Execute makes that pay sheet return card data
                // ending in 4242.
                TestPhone.GooglePayToken = GooglePayToken("4242");
                select.GooglePaylCommand.Execute(null);
                Wallet googlePay = null;
                // Polls until a wallet ending in 4242 exists in Api.State and the cart points at
                // it. The assignment keeps that wallet for the assertions below.
                await Phone.Until(() => (googlePay = WalletEndingIn(phone, "4242")) != null && select.ConfirmCartCommand.WalletId == googlePay.Id);
                select.UcRoundedButton.ButtonCommand.Execute(null);

                var confirm = (ConfirmPaymentViewModel)(await Phone.WaitFor<ConfirmPaymentView>()).BindingContext;
                Assert.Equal("4242", confirm.PaymentMethod.LastFour);
                confirm.UcRoundedConfirmButton.ButtonCommand.Execute(null);

                await Phone.WaitFor<SummaryView>();
                lock (phone.Api.State)
                {
                    Assert.Equal((googlePay, 0m), (Assert.Single(phone.Api.State.Payments).Wallet, account.Balance));
                    // Only one 4242 wallet exists, so the unpaid first sheet added none.
                    Assert.Single(phone.Api.State.Wallets, w => w.LastFour == "4242");
                }
            }
            finally
            {
                TestPhone.GooglePayToken = null;
            }
        }

        [Fact]
        public async Task PaymentTermsComeWithTheCart()
        {
            using var phone = new Phone();
            var (_, _, shown) = await SignInWithAccountAndCard(phone);
            var select = await OpenPayNow(shown);
            select.SelectedPaymentMethodIndex = 0;
            select.UcRoundedButton.ButtonCommand.Execute(null);
            var confirm = (ConfirmPaymentViewModel)(await Phone.WaitFor<ConfirmPaymentView>()).BindingContext;

            confirm.UcLinkButtonTermsConditions.LinkButtonCommand.Execute(null);
            var terms = (TermsAndConditionsViewModel)(await Phone.WaitFor<TermsAndConditionsView>()).BindingContext;
            // The terms shown here come with the cart and name the biller.
            Assert.Contains("authorize Riverside Water & Power", terms.PageData);
        }

        [Fact]
        public async Task AmountOfZeroPaysNothing()
        {
            using var phone = new Phone();
            var (account, _, shown) = await SignInWithAccountAndCard(phone);
            var select = await OpenPayNow(shown);
            // Enabling the paid amount lets Amount differ from the balance due.
            select.EnablePaidAmountCommand.Execute(null);
            select.ConfirmCartCommand.Amount = 0;
            select.SelectedPaymentMethodIndex = 0;

            select.UcRoundedButton.ButtonCommand.Execute(null);
            var popup = (CustomPopupViewModel)(await Phone.WaitFor<CustomPopup>()).BindingContext;
            // Zero is refused before any payment is made, and OK returns to the payment method
            // page.
            Assert.Equal(Strings.ErrorAmountShouldGreaterThanZero, popup.MessageText);
            popup.Okcommand.Execute(null);
            await Phone.WaitFor<SelectPaymentMethodsView>();
            lock (phone.Api.State)
                Assert.Equal((0, 84.20m), (phone.Api.State.Payments.Count, account.Balance));
        }

        [Fact]
        public async Task GooglePayClosedUnpaidLeavesNoMethodChosen()
        {
            using var phone = new Phone();
            var (_, _, shown) = await SignInWithAccountAndCard(phone);
            var select = await OpenPayNow(shown);

            select.GooglePaylCommand.Execute(null);
            // The closed Google Pay sheet leaves no method chosen, so continuing shows the
            // select-a-method error.
            select.UcRoundedButton.ButtonCommand.Execute(null);
            var popup = (CustomPopupViewModel)(await Phone.WaitFor<CustomPopup>()).BindingContext;
            Assert.Equal(Strings.ErrorSelectPaymentMethodToProcess, popup.MessageText);
            popup.Okcommand.Execute(null);
            await Phone.WaitFor<SelectPaymentMethodsView>();
            lock (phone.Api.State)
                Assert.Single(phone.Api.State.Wallets);
        }

        [Fact]
        public async Task CardAmountOverTheBillersLimitIsRefused()
        {
            using var phone = new Phone();
            var (_, _, shown) = await SignInWithAccountAndCard(phone);
            var select = await OpenPayNow(shown);
            select.EnablePaidAmountCommand.Execute(null);
            select.ConfirmCartCommand.Amount = 1500;
            select.SelectedPaymentMethodIndex = 0;
            // 1500 is above the biller's 1,000.00 card limit, so the warning is on before the
            // button is tapped.
            Assert.True(select.IsMaxWarningMessageShow);

            select.UcRoundedButton.ButtonCommand.Execute(null);
            var popup = (CustomPopupViewModel)(await Phone.WaitFor<CustomPopup>()).BindingContext;
            // The message gets the limit formatted as "$1,000.00".
            Assert.Equal(string.Format(Strings.ErrorMessageRevenueNeutralMaxLimit, "$1,000.00"), popup.MessageText);
            lock (phone.Api.State)
                Assert.Empty(phone.Api.State.Payments);
        }

        [Fact]
        public async Task ScheduleDateBeforeTomorrowIsMovedToTomorrow()
        {
            using var phone = new Phone();
            var (_, _, shown) = await SignInWithAccountAndCard(phone);
            var select = await OpenPayNow(shown);
            select.SchedulePayment = true;
            // Today is before tomorrow, so the payment is expected to be stored with tomorrow's
            // date.
            select.ScheduleDate = DateTime.Today;
            select.SelectedPaymentMethodIndex = 0;
            select.UcRoundedButton.ButtonCommand.Execute(null);
            ((ConfirmPaymentViewModel)(await Phone.WaitFor<ConfirmPaymentView>()).BindingContext).UcRoundedConfirmButton.ButtonCommand.Execute(null);

            await Phone.WaitFor<ScheduleSummaryView>();
            lock (phone.Api.State)
                Assert.Equal(DateTime.Today.AddDays(1), Assert.Single(phone.Api.State.Payments).OrderDate);
        }

        /// <summary>
        /// As SignInWithAccountAndCard, with 50.00 (fee 1.25) scheduled on the card a week ahead.
        /// </summary>
        static async Task<Payment> SignInWithScheduledPayment(Phone phone)
        {
            // The accounts-page entry isn't needed here, because the payment is scheduled directly
            // in Api.State.
            var (account, card, _) = await SignInWithAccountAndCard(phone);
            // Schedules 50.00 on the card seven days ahead, inside the lock like every other state
            // change.
            lock (phone.Api.State)
                return phone.Api.State.Schedule(card.User, account, card, 50m, DateTime.Today.AddDays(7));
        }

        /// <summary>
        /// Opens the AutoPay tab, taps Pending payments and waits while the page reloads the list.
        /// </summary>
        static async Task<PendingPaymentsViewModel> OpenPendingPayments()
        {
            var home = (HomeView)Application.Current.MainPage;
            // The second home tab holds the AutoPay options.
            home.CurrentPage = home.Children[1];
            var options = (AutopayOptionViewModel)(await Phone.WaitFor<AutopayOptionView>()).BindingContext;
            options.PendingPaymentsGestureCommand.Execute(null);
            var pending = (PendingPaymentsViewModel)(await Phone.WaitFor<PendingPaymentsView>()).BindingContext;
            // The page reloads its list on arrival, so callers get it only after IsBusy clears.
            await Phone.Until(() => !pending.IsBusy);
            return pending;
        }

        /// <summary>
        /// Returns the first wallet with these last four digits, or null if there is none, so it
        /// works as a polling condition.
        /// </summary>
        static Wallet WalletEndingIn(Phone phone, string lastFour)
        {
            // The lock guards this read against changes arriving from the app's requests.
            lock (phone.Api.State)
                return phone.Api.State.Wallets.FirstOrDefault(w => w.LastFour == lastFour);
        }

        /// <summary>
        /// The PaymentData JSON Google Pay returns for a Visa card.
        /// </summary>
        static string GooglePayToken(string lastFour) =>
            "{\"apiVersion\":2,\"apiVersionMinor\":0,\"paymentMethodData\":{\"type\":\"CARD\",\"description\":\"Visa \u2022\u2022\u2022\u2022 " + lastFour + "\"," +
            "\"info\":{\"cardNetwork\":\"VISA\",\"cardDetails\":\"" + lastFour + "\"},\"tokenizationData\":{\"type\":\"PAYMENT_GATEWAY\",\"token\":\"gateway-token\"}}}";
    }
}
