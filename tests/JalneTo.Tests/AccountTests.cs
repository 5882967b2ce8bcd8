/*
 * Drives the account screens end to end on an in-process Phone. Each test seeds the server's
 * Api.State under a lock on that state and signs in. It then finds each page with Phone.WaitFor,
 * runs commands on the view model in its BindingContext, and polls with Phone.Until while data
 * loads. SignInWith, AddCard and PopupMessage are the shared steps: a user with linked catalogue
 * accounts, a saved card, and closing the message popup that follows a save. Assertions check what
 * the view models show and, again under the lock, what the server state holds afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android;
using JalneTo.Droid.Effects;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Logic.Models.Payment;
using JalneTo.Stubs.ApiServer;
using JalneTo.View.Accounts;
using JalneTo.View.UserPopups;
using JalneTo.ViewModel;
using JalneTo.ViewModel.Accounts;
using JalneTo.ViewModel.AutoPay;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace JalneTo.Tests
{
    /// <summary>
    /// Each test makes its own Phone with a using declaration, so it is disposed when the test
    /// ends. Dialogs in the static TestPhone.Dialogs are read by their last entry or against a
    /// count taken just before.
    /// </summary>
    public class AccountTests
    {
        /// <summary>
        /// The customer who signs in already has these catalogue accounts in the list; returns the
        /// account list shown once they are loaded.
        /// </summary>
        static async Task<AccountsViewModel> SignInWith(Phone phone, params string[] accountNumbers)
        {
            // Every access to the server state in these tests takes this same lock, including the
            // reads inside assertions.
            lock (phone.Api.State)
            {
                var state = phone.Api.State;
                // The user is verified and has accepted the terms. Its email and password are
                // Phone.Email and Phone.Password, and AddCard and the take-over test find the
                // signed-in user by that email.
                var user = new User { Id = state.NextId(), Email = Phone.Email, Password = Phone.Password, Verified = true, TermsAccepted = true, FirstName = "Ann", LastName = "Lee", ZipCode = "62701" };
                state.Users.Add(user);
                foreach (var number in accountNumbers)
                {
                    // Single throws unless exactly one catalogue account has the number, so each
                    // number passed must be in the catalogue once. Controller is the field the
                    // take-over test reads back after a takeover.
                    var account = state.UtilityAccounts.Single(a => a.AccountNumber == number);
                    account.Controller = user;
                    state.Accounts.Add(new UserAccount { Id = state.NextId(), User = user, Account = account });
                }
            }
            await phone.SignIn();
            var accounts = (AccountsViewModel)(await Phone.WaitFor<AccountsView>()).BindingContext;
            // Waits until the rows match the accounts linked above and the view model is no longer
            // busy, so callers can run its commands at once. With "100200300" and "500600700" it
            // waits for two rows.
            await Phone.Until(() => accounts.UserAccountList?.Count == accountNumbers.Length && !accounts.IsBusy);
            return accounts;
        }

        static void AddCard(Phone phone, string brand, string lastFour, DateTime expires)
        {
            lock (phone.Api.State)
            {
                var state = phone.Api.State;
                // Only the month and year of expires are kept. DateTime.Today gives a card that
                // expires this month, and AddYears(2) one two years out. FindUser needs the user
                // that SignInWith added, so call this after it.
                state.Wallets.Add(new Wallet { Id = state.NextId(), User = state.FindUser(Phone.Email), Type = "card", CardBrand = brand, LastFour = lastFour, ExpMonth = expires.Month, ExpYear = expires.Year, CardholderName = "Ann Lee", Billing = new BillingInfo { FirstName = "Ann", LastName = "Lee" }, Added = DateTime.Now });
            }
        }

        /// <summary>
        /// The texts of the labels the page shows.
        /// </summary>
        static List<string> Texts(Element element) => Phone.Descendants(element).OfType<Label>().Select(label => label.Text).ToList();

        /// <summary>
        /// Waits for the message popup, presses its OK and returns its message.
        /// </summary>
        static async Task<string> PopupMessage()
        {
            // Okcommand closes the popup. Waiting for an empty PopupStack (all popups, not just
            // this one) stops the next step from finding it still shown, and MessageText is read
            // afterwards from the view model.
            var popup = (CustomPopupViewModel)(await Phone.WaitFor<CustomPopup>()).BindingContext;
            popup.Okcommand.Execute(null);
            await Phone.Until(() => PopupNavigation.PopupStack.Count == 0);
            return popup.MessageText;
        }

        [Fact]
        public async Task NewUserWithNoAccountsIsSentToTheBillerSearch()
        {
            using var phone = new Phone();
            await phone.SignIn();
            var search = (SearchBillersViewModel)(await Phone.WaitFor<SearchBillersView>()).BindingContext;
            // The suggested billers load after the page appears, so the test polls until the list
            // has entries.
            await Phone.Until(() => search.BillerLists?.Count > 0);
            // The billers near the user's zip code are suggested.
            Assert.Equal(new[] { "Riverside Water & Power", "Capital City Gas" }, search.BillerLists.Select(b => b.Name));
            // The accounts list is the root of the first tab's NavigationPage and is still there
            // below the biller search. For a user with no accounts its IsEmpty is true.
            var list = ((NavigationPage)((TabbedPage)Application.Current.MainPage).Children[0]).RootPage;
            Assert.True(((AccountsViewModel)list.BindingContext).IsEmpty);
            // Effect.Resolve takes the effect group name and the effect id joined with a dot. The
            // account ListView must carry exactly one effect, of this type.
            Assert.IsType<ListViewHighlightEffect>(Effect.Resolve("JalneToEffects.ListViewHighlightEffect"));
            Assert.IsType<ListViewHighlightEffect>(Assert.Single(list.FindByName<ListView>("accountList").Effects));
        }

        [Fact]
        public async Task SearchedBillerAccountIsAddedToTheList()
        {
            using var phone = new Phone();
            await phone.SignIn();
            var search = (SearchBillersViewModel)(await Phone.WaitFor<SearchBillersView>()).BindingContext;
            await Phone.Until(() => search.BillerLists?.Count > 0);
            // A padded, lower-case query. The wait below needs it to narrow the list to a single
            // biller, which the later row check shows is Capital City Gas.
            search.SearchCommand.Execute("  capital ");
            await Phone.Until(() => search.BillerLists.Count == 1 && !search.IsBusy);
            search.ViewBillerInfoCommand.Execute(search.BillerLists[0]);

            var add = (AddAccountViewModel)(await Phone.WaitFor<AddAccountView>()).BindingContext;
            // The biller opens the add page with Utility already selected, so this test never sets
            // a bill type.
            Assert.Equal("Utility", add.SelectedBillType.Name);
            add.AccountNumber = "500600700";
            add.BusinessName = "Morgan";
            add.CheckAccountNumberExistsCommand.Execute(null);

            var success = (AddAccountSuccessViewModel)(await Phone.WaitFor<AddAccountSuccessView>()).BindingContext;
            Assert.Contains("500600700", success.SuccesMessage);
            // Not now on the success page leads to the accounts list, which then loads the new
            // account as its only row.
            success.UcRoundedButtonNotNow.ButtonCommand.Execute(null);

            var accounts = (AccountsViewModel)(await Phone.WaitFor<AccountsView>()).BindingContext;
            await Phone.Until(() => accounts.UserAccountList?.Count == 1);
            Assert.Equal(("Capital City Gas", "500600700"), (accounts.UserAccountList[0].EntityName, accounts.UserAccountList[0].AccountNum));
            lock (phone.Api.State)
                Assert.Equal("500600700", Assert.Single(phone.Api.State.Accounts).Account.AccountNumber);
        }

        [Fact]
        public async Task BillDetailsShowTheBillItsMessagesAndMeterReadings()
        {
            using var phone = new Phone();
            var accounts = await SignInWith(phone, "100200300");
            accounts.AccountDetailsCommand.Execute(accounts.UserAccountList[0]);

            var details = (AccountDetailsViewModel)(await Phone.WaitFor<AccountDetailsView>()).BindingContext;
            await Phone.Until(() => details.BillingDetails != null);
            // AmountDue.Value is compared as the text "84.20".
            Assert.Equal(("100200300", "84.20", "(217) 555-0100"), (details.BillingDetails.Ebills.AccountNumber, details.BillingDetails.AmountDue.Value, details.PhoneNumber));
            Assert.True(details.HasMessages && details.HasMeterReadings);

            details.ShowInfoCommand.Execute(null);
            var messages = (AccountMessageViewModel)(await Phone.WaitFor<AccountMessageView>()).BindingContext;
            Assert.Equal("Water rates change next month.", Assert.Single(messages.EbillMessages).value);
            // Leaves the message page by popping it, then waits for the details page to show again
            // before opening the meter readings.
            await Phone.Shown.Navigation.PopAsync();

            await Phone.WaitFor<AccountDetailsView>();
            // Called and awaited directly rather than through a command.
            await details.ViewMeterReadingDetails();
            var meter = await Phone.WaitFor<MeterReadingDetailsView>();
            Assert.Equal("Riverside Water & Power", ((MeterReadingsDetailsViewModel)meter.BindingContext).ScreenTitle);
            // The water meter's readings of this bill: previous, current and the usage between.
            var texts = Texts(meter);
            // Usage is the difference of the two readings: 10568 - 10412 = 156. On failure the
            // message lists every label text joined by " | ".
            Assert.True(new[] { "Water meter W-1001", "10412", "10568", "156" }.All(texts.Contains), string.Join(" | ", texts));
        }

        [Fact]
        public async Task RemovedAccountLeavesTheList()
        {
            using var phone = new Phone();
            var accounts = await SignInWith(phone, "100200300", "500600700");
            // The row is picked by AccountNum, since the order of the two rows is not asserted.
            accounts.AccountDetailsCommand.Execute(accounts.UserAccountList.Single(a => a.AccountNum == "500600700"));
            var details = (AccountDetailsViewModel)(await Phone.WaitFor<AccountDetailsView>()).BindingContext;
            await Phone.Until(() => details.BillingDetails != null);
            // Removal asks for confirmation first. No answer is queued in TestPhone.AlertAnswers
            // and the account is removed, so here the dialog is accepted.
            details.RemoveAccountCommand.Execute(null);

            // The success popup is awaited before the dialog is checked, and the dialog's text is
            // read from the last entry TestPhone recorded.
            Assert.Equal(Resources.Strings.MessageTextYourChangesSavedSuccessfully, await PopupMessage());
            Assert.Equal(Resources.Strings.MessageTextAreYouSureRemoveAccount, TestPhone.Dialogs.Last().Message);
            // The list reloads after the removal, so the test polls until one row is left.
            await Phone.Until(() => accounts.UserAccountList?.Count == 1);
            Assert.Equal("100200300", accounts.UserAccountList[0].AccountNum);
            lock (phone.Api.State)
                Assert.Equal("100200300", Assert.Single(phone.Api.State.Accounts).Account.AccountNumber);
        }

        [Fact]
        public async Task PaperlessIsTurnedOnAndOffUnlessTheUserCancels()
        {
            using var phone = new Phone();
            var accounts = await SignInWith(phone, "100200300");
            var account = accounts.UserAccountList[0];
            // Reads the server's paperless flag under the state lock each time it is called.
            bool serverPaperless()
            {
                lock (phone.Api.State)
                    return phone.Api.State.Accounts.Single().Paperless;
            }

            // First toggle: paperless is off, so the enable confirmation is shown, accepted, and
            // saved on both the row and the server.
            accounts.ConfigurePaperlessCommand.Execute(account);
            Assert.Equal(Resources.Strings.MessageTextYourChangesSavedSuccessfully, await PopupMessage());
            Assert.Equal(Resources.Strings.MessageTextAreYouSureEnablePaperless, TestPhone.Dialogs.Last().Message);
            Assert.True(account.Paperless && serverPaperless());

            // Queues a No for the next confirmation. No success popup follows a refusal, so the
            // test waits for one more dialog instead, with the row still paperless.
            TestPhone.AlertAnswers.Enqueue(false);
            var shown = TestPhone.Dialogs.Count;
            accounts.ConfigurePaperlessCommand.Execute(account);
            await Phone.Until(() => TestPhone.Dialogs.Count == shown + 1 && account.Paperless);
            Assert.Equal(Resources.Strings.DialogButtonTextNo, TestPhone.Dialogs.Last().Answer);
            Assert.True(serverPaperless());

            // Third toggle: paperless is on, so the disable confirmation is shown and accepted,
            // and both flags go back to false.
            accounts.ConfigurePaperlessCommand.Execute(account);
            Assert.Equal(Resources.Strings.MessageTextYourChangesSavedSuccessfully, await PopupMessage());
            Assert.Equal(Resources.Strings.MessageTextAreYouSureDisablePaperless, TestPhone.Dialogs.Last().Message);
            Assert.False(account.Paperless || serverPaperless());
        }

        [Fact]
        public async Task AccountNumberTheBillerDoesNotKnowIsNotAdded()
        {
            using var phone = new Phone();
            await phone.SignIn();
            var search = (SearchBillersViewModel)(await Phone.WaitFor<SearchBillersView>()).BindingContext;
            await Phone.Until(() => search.BillerLists?.Count > 0);
            search.ViewBillerInfoCommand.Execute(search.BillerLists.Single(b => b.Name == "Capital City Gas"));
            var add = (AddAccountViewModel)(await Phone.WaitFor<AddAccountView>()).BindingContext;
            add.AccountNumber = "999999999";
            add.CheckAccountNumberExistsCommand.Execute(null);

            // The failure appears in the same message popup the saves use. Afterwards the add form
            // stays shown and the server gets no link.
            Assert.Equal("We could not find this account. Please check the account number and bill type.", await PopupMessage());
            await Phone.Until(() => !add.IsBusy);
            Assert.IsType<AddAccountView>(Phone.Shown);
            lock (phone.Api.State)
                Assert.Empty(phone.Api.State.Accounts);
        }

        [Fact]
        public async Task NotificationsTellOfBillsDueAndExpiringCards()
        {
            using var phone = new Phone();
            var accounts = await SignInWith(phone, "100200300");
            // Expires this month, so it is listed as an expiring card.
            AddCard(phone, "Visa", "4242", DateTime.Today);
            // An active autopay whose first run is still ahead has nothing to tell.
            lock (phone.Api.State)
            {
                var state = phone.Api.State;
                state.Autopays.Add(new Autopay { Id = state.NextId(), User = state.FindUser(Phone.Email), Account = state.Accounts.Single().Account, DaysBeforeDueDate = 2, Active = true });
            }
            accounts.ShowNotificationsCommand.Execute(null);

            var notifications = (AccountsNotificationViewModel)(await Phone.WaitFor<AccountsNotificationView>()).BindingContext;
            await Phone.Until(() => notifications.AccountNotifications != null);
            // Ordering by Type makes the check independent of the order the notifications arrive
            // in. The card text ends with today's month and year as MM/yyyy.
            Assert.Equal(new[] { (NotificationModelEnum.BillDue, "Riverside Water & Power Account # 100200300"), (NotificationModelEnum.CardExpires, $"**** 4242 Expires {DateTime.Today:MM/yyyy}") },
                notifications.AccountNotifications.Select(n => (n.Type, n.Message)).OrderBy(n => n.Type));
        }

        [Fact]
        public async Task PayByTextOffersTheCardsTheBillerTakes()
        {
            using var phone = new Phone();
            var accounts = await SignInWith(phone, "100200300");
            // Both cards are valid for two more years, so the brand is the only difference between
            // them.
            AddCard(phone, "Visa", "4242", DateTime.Today.AddYears(2));
            AddCard(phone, "American Express", "0005", DateTime.Today.AddYears(2));
            accounts.AccountDetailsCommand.Execute(accounts.UserAccountList[0]);
            var details = (AccountDetailsViewModel)(await Phone.WaitFor<AccountDetailsView>()).BindingContext;
            await Phone.Until(() => details.BillingDetails != null);
            details.PayByTextCommand.Execute(null);

            var payByText = (AddPayByTextPaymentMethodsViewModel)(await Phone.WaitFor<AddPayByTextPaymentMethodsView>()).BindingContext;
            await Phone.Until(() => payByText.PrimaryMethodList != null);
            Assert.Equal(("100200300", "(217) 555-0100"), (payByText.AccountNumber, payByText.PhoneNumber));
            // Riverside does not take American Express.
            Assert.Equal("4242", ((CardModel)Assert.Single(payByText.PrimaryMethodList)).LastFour);
        }

        [Fact]
        public async Task AccountOfAnotherPayerIsAddedAndTakenOver()
        {
            using var phone = new Phone();
            // Another user already links and controls 100200300. The signed-in user has no
            // accounts, so sign-in leads to the biller search.
            lock (phone.Api.State)
            {
                var state = phone.Api.State;
                var other = new User { Id = state.NextId(), Email = "bob@example.com", Password = "Secret123", Verified = true };
                var account = state.UtilityAccounts.Single(a => a.AccountNumber == "100200300");
                account.Controller = other;
                state.Users.Add(other);
                state.Accounts.Add(new UserAccount { Id = state.NextId(), User = other, Account = account });
            }
            await phone.SignIn();
            var search = (SearchBillersViewModel)(await Phone.WaitFor<SearchBillersView>()).BindingContext;
            await Phone.Until(() => search.BillerLists?.Count > 0);
            search.ViewBillerInfoCommand.Execute(search.BillerLists.Single(b => b.Name == "Riverside Water & Power"));
            var page = await Phone.WaitFor<AddAccountView>();
            var add = (AddAccountViewModel)page.BindingContext;
            add.AccountNumber = "100200300";
            add.SelectedBillType = add.BillTypes.Single(t => t.Name == "Utility");
            // The chosen bill type shows the green radio image, the other the grey one.
            Assert.Equal(new[] { ("Utility", "radio_green.png"), ("property tax", "radio_gray.png") },
                Phone.Descendants(page).OfType<Image>().Where(i => i.IsVisible && i.BindingContext is BillTypeModel).Select(i => (((BillTypeModel)i.BindingContext).Name, ((FileImageSource)i.Source).File)));
            // Because another user controls the account, checking it opens the take-over popup
            // instead of adding it directly.
            add.CheckAccountNumberExistsCommand.Execute(null);

            var takeOver = (AccountTakeOverPopupViewModel)(await Phone.WaitFor<AccountTakeOverPopupView>()).BindingContext;
            takeOver.Okcommand.Execute(null);
            await Phone.WaitFor<AddAccountSuccessView>();
            lock (phone.Api.State)
            {
                var links = phone.Api.State.Accounts;
                // The other user's link stays first and the phone user's link is added after it.
                // The shared catalogue account's Controller is now the phone user.
                Assert.Equal(new[] { "bob@example.com", Phone.Email }, links.Select(l => l.User.Email));
                Assert.Equal(Phone.Email, links[0].Account.Controller.Email);
            }
        }

        [Fact]
        public async Task AccountOfAnotherBillTypeHasNoDetails()
        {
            using var phone = new Phone();
            // TX-4455 is not a utility account, as the dialog checked below shows.
            var accounts = await SignInWith(phone, "100200300", "TX-4455");
            var tax = accounts.UserAccountList.Single(a => a.AccountNum == "TX-4455");
            // Only the utility account's row offers Pay now.
            Assert.Equal(new[] { ("100200300", true), ("TX-4455", false) }, accounts.UserAccountList.Select(a => (a.AccountNum, PayNowShown(a))).OrderBy(r => r.Item1));
            // The count before the tap; the test then waits for exactly one more dialog.
            var shown = TestPhone.Dialogs.Count;
            accounts.AccountDetailsCommand.Execute(tax);
            await Phone.Until(() => TestPhone.Dialogs.Count == shown + 1);
            Assert.Equal(Resources.Strings.AddAccountBillTypePaymentNonUtilityMessage, TestPhone.Dialogs.Last().Message);
            // No details page is pushed; the accounts list stays shown.
            Assert.IsType<AccountsView>(Phone.Shown);
        }

        /// <summary>
        /// Whether the accounts page's row for the account shows its Pay now button.
        /// </summary>
        static bool PayNowShown(UserAccountsModel account)
        {
            // Builds a new cell from the list's ItemTemplate instead of finding the row on screen,
            // so Phone.Shown must be the accounts page. Single requires exactly one btnPayNow
            // button, and its IsVisible comes from the account set as the cell's binding context.
            var cell = (ViewCell)((ContentPage)Phone.Shown).FindByName<ListView>("accountList").ItemTemplate.CreateContent();
            cell.BindingContext = account;
            return Phone.Descendants(cell.View).OfType<Button>().Single(b => b.StyleId == "btnPayNow").IsVisible;
        }
    }
}
