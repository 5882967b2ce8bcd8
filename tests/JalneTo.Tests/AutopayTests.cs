/*
 * Drives the autopay screens end to end against the stub API server. Each test seeds users,
 * accounts, cards and autopays into the server's shared state, signs in through the phone harness,
 * and runs view-model commands as the buttons would. The helpers must run in order: Seed goes
 * before sign-in so the accounts list is not empty, OpenAutopays builds on SignIn, and each wizard
 * helper expects the previous step's page to be in front. Results are checked on the screens' view
 * models and on the server state, which is always read under a lock on that state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JalneTo.Api;
using JalneTo.CustomControls;
using JalneTo.Logic.Commands.Payment;
using JalneTo.Logic.Models.Payment;
using JalneTo.Resources;
using JalneTo.Stubs.ApiServer;
using JalneTo.View.Accounts;
using JalneTo.View.Autopay;
using JalneTo.View.AutoPay;
using JalneTo.View.Payment;
using JalneTo.View.UserPopups;
using JalneTo.ViewModel;
using JalneTo.ViewModel.Accounts;
using JalneTo.ViewModel.Autopay;
using JalneTo.ViewModel.AutoPay;
using JalneTo.ViewModel.Payment;
using Xamarin.Forms;
using Xunit;

namespace JalneTo.Tests
{
    /// <summary>
    /// Each test creates its own Phone in a using declaration, so the records it seeds belong to
    /// that phone's server state only.
    /// </summary>
    public class AutopayTests
    {
        /// <summary>
        /// Ann's Riverside water account (84.20 due) and her Visa card, as added earlier.
        /// </summary>
        static (User Ann, UtilityAccount Account, Wallet Card) Seed(Phone phone)
        {
            var state = phone.Api.State;
            // Every read and write of the server state in these tests is made under a lock on this
            // same object, so seeding and assertions never interleave with other holders of that
            // lock.
            lock (state)
            {
                // Ann is created with Phone.Email and Phone.Password, the credentials the harness
                // signs in with, and is already verified with the terms accepted.
                var ann = new User { Id = state.NextId(), Email = Phone.Email, Password = Phone.Password, Verified = true, TermsAccepted = true, FirstName = "Ann", LastName = "Lee", Address = "12 Elm Street", City = "Springfield", State = "IL", ZipCode = "62701" };
                state.Users.Add(ann);
                // First throws if the catalogue has no account with this number, so a missing
                // fixture fails here instead of at a later wait.
                var account = state.UtilityAccounts.First(a => a.AccountNumber == "100200300");
                // Ann starts as the account's controller; the take-over tests later hand control
                // to Bob through SeedOtherPayer.
                account.Controller = ann;
                // This link is what puts the account in Ann's lists, and SignIn waits for at least
                // one row.
                state.Accounts.Add(new UserAccount { Id = state.NextId(), User = ann, Account = account });
                // The expiry is three years ahead of today, so the card is valid whenever the test
                // runs; EnablingWithAnExpiredCardOpensTheWizard moves it into the past.
                var card = new Wallet
                {
                    Id = state.NextId(), User = ann, Type = "card", CardBrand = "Visa", FirstSix = "411111", LastFour = "1111", ExpMonth = 12,
                    ExpYear = DateTime.Today.Year + 3, CardholderName = "Ann Lee", Added = DateTime.Now,
                    Billing = new BillingInfo { FirstName = "Ann", LastName = "Lee", Address = "12 Elm Street", City = "Springfield", State = "IL", Zip = "62701", Email = Phone.Email },
                };
                state.Wallets.Add(card);
                return (ann, account, card);
            }
        }

        /// <summary>
        /// An autopay set up earlier: two days before the due date, full amount, from the card.
        /// </summary>
        static Autopay SeedAutopay(Phone phone, User user, UtilityAccount account, Wallet card)
        {
            lock (phone.Api.State)
            {
                // Two days before the due date with no pay amount set is the full-amount setup
                // that the edit tests read back on the schedule and amount steps.
                var autopay = new Autopay { Id = phone.Api.State.NextId(), User = user, Account = account, Primary = card, DaysBeforeDueDate = 2, Email = user.Email, Active = true };
                phone.Api.State.Autopays.Add(autopay);
                return autopay;
            }
        }

        /// <summary>
        /// Bob pays the same account and runs its autopay.
        /// </summary>
        static Autopay SeedOtherPayer(Phone phone, UtilityAccount account)
        {
            // SeedAutopay locks this same object again from inside this block; C# monitors are
            // re-entrant, so the nested lock does not block.
            lock (phone.Api.State)
            {
                var state = phone.Api.State;
                // Bob has a different email, so the harness always signs in as Ann.
                var bob = new User { Id = state.NextId(), Email = "bob@example.com", Password = "Secret123", Verified = true, FirstName = "Bob", LastName = "Lee" };
                state.Users.Add(bob);
                state.Accounts.Add(new UserAccount { Id = state.NextId(), User = bob, Account = account });
                // Bob's card has no first six digits and an empty billing record, because it only
                // serves as his autopay's primary method.
                var card = new Wallet { Id = state.NextId(), User = bob, Type = "card", CardBrand = "Visa", LastFour = "4242", ExpMonth = 1, ExpYear = DateTime.Today.Year + 2, Billing = new BillingInfo() };
                state.Wallets.Add(card);
                // Moving control to Bob makes Ann's row non-controlling, and that is what brings
                // up the take-over popup in the tests.
                account.Controller = bob;
                return SeedAutopay(phone, bob, account, card);
            }
        }

        /// <summary>
        /// Signs in and waits for the accounts list.
        /// </summary>
        static async Task<AccountsView> SignIn(Phone phone)
        {
            await phone.SignIn();
            var page = await Phone.WaitFor<AccountsView>();
            var accounts = (AccountsViewModel)page.BindingContext;
            // Waiting on both a non-empty list and !IsBusy hands the caller a page that has
            // finished loading.
            await Phone.Until(() => accounts.UserAccountList?.Count > 0 && !accounts.IsBusy);
            return page;
        }

        /// <summary>
        /// Signs in, then opens the AutoPays tab and its list.
        /// </summary>
        static async Task<AutopayViewModel> OpenAutopays(Phone phone, int rows = 1)
        {
            await SignIn(phone);
            var home = (View.HomeView)Application.Current.MainPage;
            // Children[1] is the AutoPays tab, and setting CurrentPage switches to it as a tab tap
            // would.
            home.CurrentPage = home.Children[1];
            ((AutopayOptionViewModel)(await Phone.WaitFor<AutopayOptionView>()).BindingContext).AutoPayGestureCommand.Execute(null);
            var list = (AutopayViewModel)(await Phone.WaitFor<AutopayView>()).BindingContext;
            // rows is the number of accounts linked to Ann;
            // TakeOverPopupClosedByTheBackgroundTakesNothingOver passes 2 because it links a
            // second account.
            await Phone.Until(() => list.UserAutopaysList?.Count == rows && !list.IsBusy);
            return list;
        }

        /// <summary>
        /// Reads the message popup in front and presses OK.
        /// </summary>
        static async Task<string> ReadMessage()
        {
            var popup = (CustomPopupViewModel)(await Phone.WaitFor<CustomPopup>()).BindingContext;
            popup.Okcommand.Execute(null);
            // Waiting until the popup is no longer in front keeps the caller's next WaitFor from
            // finding this same popup again.
            await Phone.Until(() => !(Phone.Shown is CustomPopup));
            return popup.MessageText;
        }

        /// <summary>
        /// From the schedule step, presses Next on each step as filled in, up to the summary.
        /// </summary>
        static async Task<SummaryViewModel> NextToSummary()
        {
            ((ScheduleViewModel)(await Phone.WaitFor<ScheduledViewNew>()).BindingContext).UcRoundedNextButton.ButtonCommand.Execute(null);
            ((AmountViewModel)(await Phone.WaitFor<AmountView>()).BindingContext).UcRoundedNextButton.ButtonCommand.Execute(null);
            // None of the steps changes a field, so this helper suits an autopay opened for
            // editing whose values are already filled in.
            await NextFromMethods();
            var summary = (SummaryViewModel)(await Phone.WaitFor<SummaryView>()).BindingContext;
            // SetupAutoPayFor showing Ann's full name is the sign that the summary has loaded.
            await Phone.Until(() => summary.SetupAutoPayFor == "Ann Lee");
            return summary;
        }

        /// <summary>
        /// Sets up the first row's autopay two days before the due date and presses Next on the
        /// set amount typed as given.
        /// </summary>
        static async Task SetUpWithSetAmount(AutopayViewModel list, string payAmount)
        {
            list.SetupAutopayCommand.Execute(list.UserAutopaysList[0]);
            var schedule = (ScheduleViewModel)(await Phone.WaitFor<ScheduledViewNew>()).BindingContext;
            // Only the due-date option is set and the calendar option is left alone, because
            // choosing both is refused.
            schedule.SaveAutopayCommand.DaysBeforeDueDate = 2;
            schedule.UcRoundedNextButton.ButtonCommand.Execute(null);

            var amount = (AmountViewModel)(await Phone.WaitFor<AmountView>()).BindingContext;
            // ShowSetAmountCommand switches the step to a set amount, so PayAmount is used instead
            // of the full amount.
            amount.ShowSetAmountCommand.Execute(null);
            // payAmount is passed as typed text, so callers can give text that is not a number, as
            // SetAmountThatIsNotANumberIsRefused does.
            amount.SaveAutopayCommand.PayAmount = payAmount;
            amount.UcRoundedNextButton.ButtonCommand.Execute(null);
        }

        static async Task NextFromMethods()
        {
            var methods = (AddAutopayPaymentMethodsViewModel)(await Phone.WaitFor<AddAutopayPaymentMethodsView>()).BindingContext;
            // The page is expected to preselect a primary method, as it does for an existing
            // autopay; only then is Continue pressed.
            await Phone.Until(() => methods.SelectedPrimaryMethodIndex >= 0);
            methods.UcRoundedButton.ButtonCommand.Execute(null);
            ((AutopayNotificationsViewModel)(await Phone.WaitFor<AutopayNotificationsView>()).BindingContext).UcRoundedNextButton.ButtonCommand.Execute(null);
        }

        [Fact]
        public async Task SetUpAutopayThroughTheWizard()
        {
            using var phone = new Phone();
            var (_, _, card) = Seed(phone);
            var list = await OpenAutopays(phone);
            // A row without ApMasterId is an account with no autopay yet; the final wait below
            // uses a non-null id to recognise the saved row.
            Assert.Null(list.UserAutopaysList[0].ApMasterId);
            await SetUpWithSetAmount(list, "50");

            var methods = (AddAutopayPaymentMethodsViewModel)(await Phone.WaitFor<AddAutopayPaymentMethodsView>()).BindingContext;
            // Only the seeded card is offered as a primary method.
            await Phone.Until(() => methods.PrimaryMethodList?.Count == 1);
            methods.SelectedPrimaryMethodIndex = 0;
            methods.UcRoundedButton.ButtonCommand.Execute(null);

            var notifications = (AutopayNotificationsViewModel)(await Phone.WaitFor<AutopayNotificationsView>()).BindingContext;
            // The notification email defaults to the signed-in user's address.
            Assert.Equal(Phone.Email, notifications.SaveAutopayCommand.Email);
            notifications.SaveAutopayCommand.NotifyPayment = true;
            notifications.UcRoundedNextButton.ButtonCommand.Execute(null);

            var summary = (SummaryViewModel)(await Phone.WaitFor<SummaryView>()).BindingContext;
            await Phone.Until(() => summary.SetupAutoPayFor == "Ann Lee");
            // The method is shown as the card brand followed by masked last four digits.
            Assert.Equal("Visa ****1111", summary.PaymentMethod);
            summary.UcRoundedSaveAutopayButton.ButtonCommand.Execute(null);
            // ShowMessage turns on once the save has answered, and ApiMessage then holds the
            // server's text.
            await Phone.Until(() => summary.ShowMessage);
            Assert.StartsWith("AutoPay is on.", summary.ApiMessage);
            lock (phone.Api.State)
            {
                // Single also proves that saving created exactly one autopay.
                var saved = Assert.Single(phone.Api.State.Autopays);
                Assert.True(saved.Active && saved.NotifyPayment);
                // The typed "50" reaches the server as 50m, along with the 2 days, the chosen card
                // and the default email.
                Assert.Equal((50m, 2, card, Phone.Email), (saved.PayAmount, saved.DaysBeforeDueDate, saved.Primary, saved.Email));
            }

            // Cancel on the summary returns to the list, which reloads; waiting for a non-null
            // ApMasterId makes the test read the reloaded row rather than the old one.
            summary.CancelAutopayCommand.Execute(null);
            await Phone.WaitFor<AutopayView>();
            await Phone.Until(() => list.UserAutopaysList?.Count == 1 && list.UserAutopaysList[0].ApMasterId != null && !list.IsBusy);
            Assert.True(list.UserAutopaysList[0].IsActive);
            Assert.Equal(50, list.UserAutopaysList[0].Amount);
        }

        [Fact]
        public async Task SetAmountThatIsNotANumberIsRefused()
        {
            using var phone = new Phone();
            Seed(phone);
            // "5O" ends in the letter O rather than a zero, so it fails the amount check.
            await SetUpWithSetAmount(await OpenAutopays(phone), "5O");
            Assert.Equal(Strings.ErrorValidationPleaseEnterSetAmount, await ReadMessage());
            // After the error the wizard stays on the amount step.
            Assert.IsType<AmountView>(Phone.Shown);
        }

        [Fact]
        public async Task EditTheAmountOfAnAutopay()
        {
            using var phone = new Phone();
            var (ann, account, card) = Seed(phone);
            var autopay = SeedAutopay(phone, ann, account, card);
            var list = await OpenAutopays(phone);
            // EditAutopayCommand opens the wizard on the existing autopay, with its saved values
            // filled in.
            list.EditAutopayCommand.Execute(list.UserAutopaysList[0]);

            var schedule = (ScheduleViewModel)(await Phone.WaitFor<ScheduledViewNew>()).BindingContext;
            Assert.Equal(2, schedule.SaveAutopayCommand.DaysBeforeDueDate);
            schedule.UcRoundedNextButton.ButtonCommand.Execute(null);
            var amount = (AmountViewModel)(await Phone.WaitFor<AmountView>()).BindingContext;
            // The full-amount option is showing because the seeded autopay has no set amount.
            Assert.True(amount.IsFullAmountShow);
            // The limit option keeps paying the full bill but caps it; the cap is typed as text.
            amount.TappedLimitAmountCommand.Execute(null);
            amount.SaveAutopayCommand.MaxPayAmount = "60";
            amount.UcRoundedNextButton.ButtonCommand.Execute(null);
            await NextFromMethods();

            var summary = (SummaryViewModel)(await Phone.WaitFor<SummaryView>()).BindingContext;
            await Phone.Until(() => summary.SetupAutoPayFor == "Ann Lee");
            // The summary formats the cap with two decimals, so "60" shows as "60.00".
            Assert.Equal(string.Format(Strings.LabeTextPayFullAmountButNotMoreThan, "60.00"), summary.PaymentAmount);
            summary.UcRoundedSaveAutopayButton.ButtonCommand.Execute(null);
            await Phone.Until(() => summary.ShowMessage);
            lock (phone.Api.State)
            {
                // Assert.Same proves the edit changed the seeded autopay in place and did not add
                // a second one.
                Assert.Same(autopay, Assert.Single(phone.Api.State.Autopays));
                // PayAmount stays 0 because the limit option sets only MaxPayAmount.
                Assert.Equal((60m, 0m, 2, card), (autopay.MaxPayAmount, autopay.PayAmount, autopay.DaysBeforeDueDate, autopay.Primary));
            }
        }

        [Fact]
        public async Task DisableAndEnableAnAutopay()
        {
            using var phone = new Phone();
            var (ann, account, card) = Seed(phone);
            var autopay = SeedAutopay(phone, ann, account, card);
            var list = await OpenAutopays(phone);

            // On an active autopay this command disables it after a confirm dialog; on an inactive
            // one it enables it.
            list.ConfigureAutopayCommand.Execute(list.UserAutopaysList[0]);
            Assert.Equal(Strings.MessageTextAutoPayDisabledSuccessfully, await ReadMessage());
            lock (phone.Api.State)
                Assert.False(autopay.Active);
            // The row is checked right after the message closes, with no wait, so the change has
            // already reached the row by then.
            Assert.False(list.UserAutopaysList[0].IsActive);

            list.ConfigureAutopayCommand.Execute(list.UserAutopaysList[0]);
            Assert.Equal(Strings.MessageTextAutopayEnabledSuccessfully, await ReadMessage());
            lock (phone.Api.State)
                Assert.True(autopay.Active);
            Assert.True(list.UserAutopaysList[0].IsActive);
            // TestPhone records every dialog; the last two must be the disable question and then
            // the enable question, in that order.
            Assert.Equal(new[] { Strings.MessageTextAreYouSureWantToDisableThisAutopay, Strings.MessageTextAreYouSureWantToEnableThisAutopay },
                Android.TestPhone.Dialogs.Select(d => d.Message).TakeLast(2));
        }

        [Fact]
        public async Task RescheduleTheNextRun()
        {
            using var phone = new Phone();
            var (ann, account, card) = Seed(phone);
            var autopay = SeedAutopay(phone, ann, account, card);
            var list = await OpenAutopays(phone);
            list.RescheduleAutopayCommand.Execute(list.UserAutopaysList[0]);

            var reschedule = (RescheduleAutopayViewModel)(await Phone.WaitFor<RescheduleAutopayView>()).BindingContext;
            // Three days after today keeps the date in the future whenever the test runs.
            var date = DateTime.Today.AddDays(3);
            reschedule.ShowCalendarCommand.Execute(null);
            reschedule.RescheduleAutopayCommand.NewDate = date;
            // The date is set on the command and then confirmed with DateChosenCommand, as the
            // user's pick in the calendar would be.
            reschedule.DateChosenCommand.Execute(null);
            reschedule.SubmitButtonCommand.Execute(null);
            // The confirmation shows the new date in MM/dd/yyyy form.
            Assert.Equal($"Your next AutoPay runs on {date:MM/dd/yyyy}.", await ReadMessage());
            await Phone.WaitFor<AutopayView>();
            // The reloaded row's RunDate and the server's RescheduledTo must both carry the chosen
            // date.
            await Phone.Until(() => list.UserAutopaysList?.FirstOrDefault()?.RunDate == date && !list.IsBusy);
            lock (phone.Api.State)
                Assert.Equal(date, autopay.RescheduledTo);
        }

        [Fact]
        public async Task TakeOverTheAutopayOfASharedAccount()
        {
            using var phone = new Phone();
            var (ann, account, card) = Seed(phone);
            var annAutopay = SeedAutopay(phone, ann, account, card);
            var bobAutopay = SeedOtherPayer(phone, account);
            // Ann's own autopay exists but is off, while Bob controls the account and runs his.
            lock (phone.Api.State)
                annAutopay.Active = false;
            var list = await OpenAutopays(phone);
            // A row whose IsController is false is the case that brings up the take-over popup on
            // edit.
            Assert.False(list.UserAutopaysList[0].IsController);
            list.EditAutopayCommand.Execute(list.UserAutopaysList[0]);

            var popup = (AccountTakeOverPopupViewModel)(await Phone.WaitFor<AccountTakeOverPopupView>()).BindingContext;
            Assert.Equal(Strings.AccountTakeOverMessage, popup.MessageText);
            popup.Okcommand.Execute(null);
            var schedule = (ScheduleViewModel)(await Phone.WaitFor<ScheduledViewNew>()).BindingContext;
            // After OK the wizard edits Ann's existing autopay, matched by its id.
            Assert.Equal(annAutopay.Id, schedule.SaveAutopayCommand.AutopayId);
            lock (phone.Api.State)
            {
                // Taking over gives Ann control of the account and switches Bob's autopay off.
                Assert.Same(ann, account.Controller);
                Assert.False(bobAutopay.Active);
            }
        }

        [Fact]
        public async Task QuickEnableAutopayAfterAPayment()
        {
            using var phone = new Phone();
            var (_, account, card) = Seed(phone);
            var accounts = await SignIn(phone);
            // The payment is made through the app's API client against the stub, skipping the
            // payment screens; only its response is needed.
            var cart = new CheckoutCartCommand { AccountNumber = account.AccountNumber, ConfId = account.ConfId, EntityId = account.Biller.EntityId, WalletId = card.Id, Amount = 84.20, TotalAmount = 86.31, IsController = true };
            var paid = (CheckoutCartResponseModel)(await new MobileApiRequestExecuter().CheckoutCart(cart)).Data;
            (paid.AccountNumber, paid.WalletId, paid.ConfId, paid.EntityId, paid.IsController) = (cart.AccountNumber, cart.WalletId, cart.ConfId, cart.EntityId, true);
            // The response carries the cart's account, wallet and ids from the line above, so the
            // summary page built from it knows which account and card the autopay is for.
            await accounts.Navigation.PushAsync(new TransactionSummaryView(paid, null));

            var summary = (TransactionSummaryViewModel)(await Phone.WaitFor<TransactionSummaryView>()).BindingContext;
            // The autopay offer appears on the summary because the payer controls the account.
            Assert.True(summary.IsAutopaySettingVisible);
            for (int i = 0; i < 7; i++)
                summary.IncrementPayBeforeDaysCommand.Execute(null);
            summary.DecrementPayBeforeDaysCommand.Execute(null);
            // Seven increments followed by one decrement must leave the count at 4.
            Assert.Equal(4, summary.ActivateAutopayCommand.PayBeforeDays);
            summary.UcRoundedButtonEnableAutopay.ButtonCommand.Execute(null);
            Assert.StartsWith("AutoPay is on.", await ReadMessage());
            var shown = (AccountsViewModel)(await Phone.WaitFor<AccountsView>()).BindingContext;
            // AutoPayIsActive on the reloaded accounts row shows that the list picked up the new
            // autopay.
            await Phone.Until(() => shown.UserAccountList?.FirstOrDefault()?.AutoPayIsActive == true && !shown.IsBusy);
            lock (phone.Api.State)
            {
                var autopay = Assert.Single(phone.Api.State.Autopays);
                Assert.True(autopay.Active);
                // Quick enable uses the days chosen on the summary and the card just paid with.
                Assert.Equal((4, card), (autopay.DaysBeforeDueDate, autopay.Primary));
            }
        }

        [Fact]
        public async Task ReadTheAutopayTerms()
        {
            using var phone = new Phone();
            var (ann, account, card) = Seed(phone);
            SeedAutopay(phone, ann, account, card);
            var list = await OpenAutopays(phone);
            list.EditAutopayCommand.Execute(list.UserAutopaysList[0]);
            // NextToSummary walks through the steps the edit filled in.
            var summary = await NextToSummary();

            summary.UcLinkButtonTermsConditionsCommand.LinkButtonCommand.Execute(null);
            var terms = await Phone.WaitFor<View.AutoPay.TermsAndConditionsView>();
            // The terms HTML must hold both the generic title and the biller's name.
            Assert.Contains("autopay Terms and Conditions", terms.HtmlText);
            Assert.Contains("Riverside Water & Power", terms.HtmlText);
        }

        [Fact]
        public async Task DueDateOptionAndCalendarDateTogetherAreRefused()
        {
            using var phone = new Phone();
            Seed(phone);
            var list = await OpenAutopays(phone);
            list.SetupAutopayCommand.Execute(list.UserAutopaysList[0]);

            var page = await Phone.WaitFor<ScheduledViewNew>();
            var schedule = (ScheduleViewModel)page.BindingContext;
            // The due-date option is set first.
            schedule.SaveAutopayCommand.DaysBeforeDueDate = 1;
            var days = await OpenDaysPopup(page);
            // Then a calendar day is picked as well: the label reading 15 is tapped, and Ok is
            // clicked through IButtonController.SendClicked.
            Tap(Phone.Descendants(days).OfType<CurvedLabel>().First(l => l.Text == "15"));
            ((IButtonController)Phone.Descendants(days).OfType<Button>().First(b => b.Text == "Ok")).SendClicked();
            await Phone.WaitFor<ScheduledViewNew>();
            // DayOfMonth now holds 15 while DaysBeforeDueDate is still 1.
            Assert.Equal(15, schedule.SaveAutopayCommand.DayOfMonth);

            schedule.UcRoundedNextButton.ButtonCommand.Execute(null);
            // Next refuses the pair, the wizard stays on the schedule step, and nothing is saved
            // on the server.
            Assert.Equal(Strings.ErrorValidationOnlyOneDateOptionCanBeSelected, await ReadMessage());
            Assert.IsType<ScheduledViewNew>(Phone.Shown);
            lock (phone.Api.State)
                Assert.Empty(phone.Api.State.Autopays);
        }

        [Fact]
        public async Task SettingUpOnAnAccountAnotherPayerRunsOffersTheTakeOver()
        {
            using var phone = new Phone();
            var (ann, account, _) = Seed(phone);
            var bobAutopay = SeedOtherPayer(phone, account);
            var list = await OpenAutopays(phone);
            list.SetupAutopayCommand.Execute(list.UserAutopaysList[0]);

            ((AccountTakeOverPopupViewModel)(await Phone.WaitFor<AccountTakeOverPopupView>()).BindingContext).Okcommand.Execute(null);
            var schedule = (ScheduleViewModel)(await Phone.WaitFor<ScheduledViewNew>()).BindingContext;
            // AutopayId is null because Ann had no autopay of her own, so the wizard sets up a new
            // one.
            Assert.Null(schedule.SaveAutopayCommand.AutopayId);
            lock (phone.Api.State)
                Assert.Equal((ann, false), (account.Controller, bobAutopay.Active));
        }

        [Fact]
        public async Task TakeOverPopupClosedByTheBackgroundTakesNothingOver()
        {
            using var phone = new Phone();
            var (ann, first, _) = Seed(phone);
            UtilityAccount second;
            lock (phone.Api.State)
            {
                // A second account is linked to Ann; below it gets Bob as its controller without
                // any autopay of his.
                second = phone.Api.State.UtilityAccounts.Single(a => a.AccountNumber == "100200301");
                phone.Api.State.Accounts.Add(new UserAccount { Id = phone.Api.State.NextId(), User = ann, Account = second });
            }
            // SeedOtherPayer returns Bob's autopay on the first account, and its User is Bob.
            var bob = SeedOtherPayer(phone, first).User;
            lock (phone.Api.State)
                second.Controller = bob;
            var list = await OpenAutopays(phone, 2);

            list.SetupAutopayCommand.Execute(list.UserAutopaysList.Single(row => row.AccountNumber == first.AccountNumber));
            // Tapping the background closes the popup without OK, so the first account must stay
            // Bob's.
            await (await Phone.WaitFor<AccountTakeOverPopupView>()).SendBackgroundClick();
            list.SetupAutopayCommand.Execute(list.UserAutopaysList.Single(row => row.AccountNumber == second.AccountNumber));
            ((AccountTakeOverPopupViewModel)(await Phone.WaitFor<AccountTakeOverPopupView>()).BindingContext).Okcommand.Execute(null);

            var schedule = (ScheduleViewModel)(await Phone.WaitFor<ScheduledViewNew>()).BindingContext;
            Assert.Equal(second.AccountNumber, schedule.SaveAutopayCommand.AccountNumber);
            lock (phone.Api.State)
                Assert.Equal((bob, ann), (first.Controller, second.Controller));
        }

        [Fact]
        public async Task EnablingWithAnExpiredCardOpensTheWizard()
        {
            using var phone = new Phone();
            var (ann, account, card) = Seed(phone);
            var autopay = SeedAutopay(phone, ann, account, card);
            lock (phone.Api.State)
            {
                // Ann's autopay is off, and its card expired in January of last year.
                autopay.Active = false;
                (card.ExpMonth, card.ExpYear) = (1, DateTime.Today.Year - 1);
            }
            var list = await OpenAutopays(phone);
            // Enabling with the expired card does not switch the autopay on; it opens the wizard
            // on that same autopay.
            list.ConfigureAutopayCommand.Execute(list.UserAutopaysList[0]);

            var schedule = (ScheduleViewModel)(await Phone.WaitFor<ScheduledViewNew>()).BindingContext;
            Assert.Equal(autopay.Id, schedule.SaveAutopayCommand.AutopayId);
            lock (phone.Api.State)
                Assert.False(autopay.Active);
        }

        [Fact]
        public async Task OkInTheDaysPopupWithoutADayLeavesNothingChosen()
        {
            using var phone = new Phone();
            Seed(phone);
            var list = await OpenAutopays(phone);
            list.SetupAutopayCommand.Execute(list.UserAutopaysList[0]);

            var page = await Phone.WaitFor<ScheduledViewNew>();
            var schedule = (ScheduleViewModel)page.BindingContext;
            ((IButtonController)Phone.Descendants(await OpenDaysPopup(page)).OfType<Button>().First(b => b.Text == "Ok")).SendClicked();
            // Ok with no day chosen returns to the schedule page.
            await Phone.WaitFor<ScheduledViewNew>();

            // With neither option set, Next asks the user to choose one.
            schedule.UcRoundedNextButton.ButtonCommand.Execute(null);
            Assert.Equal(Strings.ErrorValidationPleaseSelectDueDateOrCalendarDate, await ReadMessage());
            Assert.IsType<ScheduledViewNew>(Phone.Shown);
        }

        /// <summary>
        /// On the schedule step's day-of-month tab, the user taps the day field.
        /// </summary>
        static async Task<DaysPopup> OpenDaysPopup(ScheduledViewNew page)
        {
            ((ScheduleViewModel)page.BindingContext).ShowCalendarCommand.Execute(null);
            // The day field is the first StackLayout beside the Picker named scheduleCalendar,
            // reached through the picker's parent; tapping it opens the DaysPopup.
            Tap(page.FindByName<Picker>("scheduleCalendar").Parent.LogicalChildren.OfType<StackLayout>().First());
            return await Phone.WaitFor<DaysPopup>();
        }

        /// <summary>
        /// The user taps the view: its tap gesture runs.
        /// </summary>
        static void Tap(Xamarin.Forms.View view)
        {
            // Every TapGestureRecognizer on the view fires through SendTapped; a view without one
            // is left as it is.
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped(view);
        }
    }
}
