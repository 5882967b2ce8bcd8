/*
 * Covers payment history, statements, and the profile and settings screens for a user the harness
 * already has. The test signs that user in and then runs view-model commands. Here the user starts
 * without accounts: Paid and the statements test link accounts and record payments in the server
 * state afterwards, always under a lock on it. Checks read back view-model properties and the stub
 * server's user record through Ann. Email links and texted codes are taken from the server's
 * message log.
 */
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android;
using JalneTo.Stubs.ApiServer;
using JalneTo.View;
using JalneTo.View.Accounts;
using JalneTo.View.History;
using JalneTo.View.Profile;
using JalneTo.View.UserPopups;
using JalneTo.ViewModel;
using JalneTo.ViewModel.Accounts;
using JalneTo.ViewModel.History;
using JalneTo.ViewModel.Profile;
using Rg.Plugins.Popup.Services;
using Xunit;

namespace JalneTo.Tests
{
    public class HistoryProfileTests
    {
        /// <summary>
        /// Payments made earlier from a card in the wallet to the given accounts of the catalogue.
        /// </summary>
        static Payment[] Paid(Phone phone, params (string Number, decimal Amount)[] payments)
        {
            var state = phone.Api.State;
            lock (state)
            {
                // The user is found by the harness email, which is why Paid is called only after
                // SignIn.
                var user = state.FindUser(Phone.Email);
                // Expiry year 2099 keeps the card valid whenever the test runs.
                var card = new Wallet { Id = state.NextId(), User = user, Type = "card", CardBrand = "Visa", FirstSix = "411111", LastFour = "1111", ExpMonth = 12, ExpYear = 2099, CardholderName = "Ann Lee" };
                state.Wallets.Add(card);
                // ToArray runs the Select inside the lock, so every payment is made while the
                // state is held; returning the lazy query would run it after the lock is released.
                return payments.Select(p =>
                {
                    var account = state.UtilityAccounts.First(a => a.AccountNumber == p.Number);
                    // Each account is linked to the user before it is paid, so the payment belongs
                    // to one of the user's accounts.
                    state.Accounts.Add(new UserAccount { Id = state.NextId(), User = user, Account = account });
                    return state.Pay(user, account, card, p.Amount, "now");
                }).ToArray();
            }
        }

        /// <summary>
        /// Signs in and waits, as the user does, until the first tab (the billers of a user
        /// without accounts) has loaded.
        /// </summary>
        static async Task<HomeView> SignIn(Phone phone, string password = Phone.Password)
        {
            var home = await phone.SignIn(password: password);
            var billers = (SearchBillersViewModel)(await Phone.WaitFor<SearchBillersView>()).BindingContext;
            await Phone.Until(() => !billers.IsBusy);
            return home;
        }

        static async Task<T> OpenTab<T>(HomeView home, int tab) where T : Xamarin.Forms.Page
        {
            // Setting CurrentPage switches tabs; these tests use 2 for history and 4 for settings.
            home.CurrentPage = home.Children[tab];
            return await Phone.WaitFor<T>();
        }

        static async Task<SettingViewModel> Settings(HomeView home) =>
            (SettingViewModel)(await OpenTab<SettingView>(home, 4)).BindingContext;

        /// <summary>
        /// The profile page or the notification settings page, once the profile has loaded.
        /// </summary>
        static async Task<ProfileViewModel> LoadedProfile<TPage>() where TPage : Xamarin.Forms.Page
        {
            var profile = (ProfileViewModel)(await Phone.WaitFor<TPage>()).BindingContext;
            // The profile counts as loaded when its email matches the harness user and it is no
            // longer busy.
            await Phone.Until(() => profile.ProfileData.Email == Phone.Email && !profile.IsBusy);
            return profile;
        }

        static async Task<ProfileViewModel> OpenProfile(HomeView home)
        {
            (await Settings(home)).ProfileDetailsGestureCommand.Execute(null);
            return await LoadedProfile<ProfileView>();
        }

        static async Task<ProfileViewModel> OpenNotifications(HomeView home)
        {
            (await Settings(home)).NotificationSettingGestureCommand.Execute(null);
            return await LoadedProfile<NotificationSetting>();
        }

        static async Task<ChangePasswordViewModel> OpenChangePassword(HomeView home)
        {
            (await Settings(home)).PasswordGestureCommand.Execute(null);
            return (ChangePasswordViewModel)(await Phone.WaitFor<ChangePasswordView>()).BindingContext;
        }

        /// <summary>
        /// From the profile, the user enters a mobile number and asks for a code.
        /// </summary>
        static async Task<VerifyMobileViewModel> RequestCode(ProfileViewModel profile, string number)
        {
            profile.MobileNumberGestureCommand.Execute(null);
            var mobile = (ReceiveTextMessageViewModel)(await Phone.WaitFor<ReceiveTextMessage>()).BindingContext;
            // The number is set on the view model as typed, so callers may pass it masked or as
            // plain digits.
            mobile.MobileNumber = number;
            mobile.UcRoundedButton.ButtonCommand.Execute(null);
            return (VerifyMobileViewModel)(await Phone.WaitFor<VerifyMobileView>()).BindingContext;
        }

        /// <summary>
        /// The message of the popup in front; the user presses OK.
        /// </summary>
        static async Task<string> ReadPopup()
        {
            var popup = (CustomPopupViewModel)(await Phone.WaitFor<CustomPopup>()).BindingContext;
            popup.Okcommand.Execute(null);
            await Phone.Until(() => !(Phone.Shown is CustomPopup));
            return popup.MessageText;
        }

        static User Ann(Phone phone)
        {
            // Single fails if any other user exists; these tests never seed a second one.
            lock (phone.Api.State)
                return phone.Api.State.Users.Single();
        }

        [Fact]
        public async Task HistoryListsLastMonthsPaymentsAndSearchNarrowsThem()
        {
            using var phone = new Phone();
            var home = await SignIn(phone);
            // Of the three payments, index 2 is the 20.00 one, and it is moved two months back so
            // that it falls outside the list.
            var old = Paid(phone, ("100200300", 84.20m), ("500600700", 56.30m), ("100200301", 20m))[2];
            lock (phone.Api.State)
                old.ProcessedAt = System.DateTime.Now.AddMonths(-2);

            var options = (HistoryOptionViewModel)(await OpenTab<HistoryOptionView>(home, 2)).BindingContext;
            options.PaymentGestureCommand.Execute(null);
            var history = (HistoryViewModel)(await Phone.WaitFor<HistoryView>()).BindingContext;
            // Only the two recent payments are listed.
            await Phone.Until(() => !history.IsBusy && history.SearchedHistoryList?.Count == 2);

            // The search matches on biller name, and "gas" leaves only the gas company's payment.
            history.SearchText = "gas";
            await Phone.Until(() => history.SearchedHistoryList.Count == 1);
            Assert.Equal("Capital City Gas", history.SearchedHistoryList[0].EntityName);
            Assert.False(history.IsEmpty);
        }

        [Fact]
        public async Task PaymentDetailsShowItsConfirmationNumber()
        {
            using var phone = new Phone();
            var home = await SignIn(phone);
            var payment = Paid(phone, ("100200300", 84.20m)).Single();

            var options = (HistoryOptionViewModel)(await OpenTab<HistoryOptionView>(home, 2)).BindingContext;
            options.PaymentGestureCommand.Execute(null);
            var history = (HistoryViewModel)(await Phone.WaitFor<HistoryView>()).BindingContext;
            await Phone.Until(() => !history.IsBusy && history.SearchedHistoryList?.Count == 1);
            history.ViewSummaryCommand.Execute(history.SearchedHistoryList[0]);

            var summary = (TransactionSummaryViewModel)(await Phone.WaitFor<TransactionSummaryView>()).BindingContext;
            await Phone.Until(() => summary.IsAPISuccessful);
            // The details page shows the confirmation and transaction numbers the server recorded
            // for the payment.
            Assert.Equal(payment.ConfirmationNum, summary.HistoryModel.ConfirmationNum);
            Assert.Equal(payment.TransNum, summary.HistoryModel.TransNum);
            Assert.True(summary.HistoryModel.BoolSuccess);
        }

        [Fact]
        public async Task StatementsListTheAccountsBillsAndOpenTheBill()
        {
            using var phone = new Phone();
            var home = await SignIn(phone);
            lock (phone.Api.State)
                phone.Api.State.Accounts.Add(new UserAccount { Id = phone.Api.State.NextId(), User = Ann(phone), Account = phone.Api.State.UtilityAccounts.First(a => a.AccountNumber == "100200300") });

            var options = (HistoryOptionViewModel)(await OpenTab<HistoryOptionView>(home, 2)).BindingContext;
            options.StatementGestureCommand.Execute(null);
            var statements = (StatementViewModel)(await Phone.WaitFor<StatementView>()).BindingContext;
            // With the default filter, one statement is listed.
            await Phone.Until(() => !statements.IsBusy && statements.SearchedStatementList?.Count == 1);

            // Widening the filter to three months back lists three bills, and the id assertion
            // also fixes their order.
            statements.MonthsBack = 3;
            statements.GetStatementDetailsByFilterCommand.Execute(null);
            await Phone.Until(() => !statements.IsBusy && statements.SearchedStatementList?.Count == 3);
            Assert.Equal(new long[] { 5001, 5002, 5003 }, statements.SearchedStatementList.Select(s => s.EbillId));
            Assert.All(statements.SearchedStatementList, s => Assert.Equal("Riverside Water & Power", s.Entity.Name));

            // The middle bill, 5002, opens on its details page.
            statements.ViewSummaryCommand.Execute(statements.SearchedStatementList[1]);
            var bill = (AccountDetailsViewModel)(await Phone.WaitFor<AccountDetailsView>()).BindingContext;
            await Phone.Until(() => bill.BillingDetails != null);
            Assert.Equal(5002, bill.BillingDetails.Ebills.EbillId);
        }

        [Fact]
        public async Task EditedAddressIsSaved()
        {
            using var phone = new Phone();
            var profile = await OpenProfile(await SignIn(phone));

            // Only the address is edited; the assertions after the save check that the other
            // fields saved with it are unchanged.
            profile.ProfileData.Address = "7 Pine Road";
            profile.UcRoundedSaveButton.ButtonCommand.Execute(null);

            Assert.Equal(Resources.Strings.MessageTextYourChangesSavedSuccessfully, await ReadPopup());
            Assert.Equal("7 Pine Road", Ann(phone).Address);
            Assert.Equal(("Ann", "IL", "62701"), (Ann(phone).FirstName, Ann(phone).State, Ann(phone).ZipCode));
        }

        [Fact]
        public async Task ChangedEmailIsConfirmedByTheLink()
        {
            using var phone = new Phone();
            var profile = await OpenProfile(await SignIn(phone));

            profile.UpdateEmailGestureCommand.Execute(null);
            var update = (UpdateEmailViewModel)(await Phone.WaitFor<UpdateEmailView>()).BindingContext;
            update.ChangeEmailCommand.NewEmail = "ann.lee@example.com";
            update.UcRoundedUpdateEmailButton.ButtonCommand.Execute(null);
            var success = (UpdateEmailSuccessViewModel)(await Phone.WaitFor<UpdateEmailSuccessView>()).BindingContext;
            Assert.Equal("ann.lee@example.com", success.ChangeEmailCommand.NewEmail);

            string link;
            lock (phone.Api.State)
                link = phone.Api.State.LastMessageTo("ann.lee@example.com").Link;
            // The confirmation link from the server's message log is opened over HTTP, as it would
            // be from the email, and the server then holds the new address.
            using (var http = new HttpClient())
                (await http.GetAsync(link)).EnsureSuccessStatusCode();
            Assert.Equal("ann.lee@example.com", Ann(phone).Email);
        }

        [Fact]
        public async Task ChangedPasswordLogsIn()
        {
            using var phone = new Phone();
            var change = await OpenChangePassword(await SignIn(phone));

            change.ChangePasswordCommand.OldPassword = Phone.Password;
            // The new password and its confirmation are set to the same value.
            change.ChangePasswordCommand.NewPassword = change.ChangePasswordCommand.ConfirmNewPassword = "Fresh456";
            change.UcRoundedChangePasswordButton.ButtonCommand.Execute(null);
            Assert.Equal(Resources.Strings.PasswordResetSuccessfullyMessage, await ReadPopup());
            await Phone.WaitFor<SettingView>();
            Assert.Equal("Fresh456", Ann(phone).Password);

            // The user closes the app and opens it again: the stored session is locked.
            SessionRepository.UserSessionRepository.ClearCurrentSession();
            // Launching a new MainActivity reopens the app, and signing in with the new password
            // must then succeed.
            TestPhone.Launch(new Droid.MainActivity());
            await SignIn(phone, "Fresh456");
            Assert.False((await SessionRepository.UserSessionRepository.GetCurrentSession()).IsLocked());
        }

        [Fact]
        public async Task PasswordWithoutDigitShowsTheRuleAndChangesNothing()
        {
            using var phone = new Phone();
            var change = await OpenChangePassword(await SignIn(phone));

            change.ChangePasswordCommand.OldPassword = Phone.Password;
            // "FreshOnly" has no digit, so the rule message appears and the server keeps the old
            // password.
            change.ChangePasswordCommand.NewPassword = change.ChangePasswordCommand.ConfirmNewPassword = "FreshOnly";
            change.UcRoundedChangePasswordButton.ButtonCommand.Execute(null);

            Assert.Equal(Resources.Strings.ErrorInvalidPasswordPattern, await ReadPopup());
            Assert.IsType<ChangePasswordView>(Phone.Shown);
            Assert.Equal(Phone.Password, Ann(phone).Password);
        }

        [Fact]
        public async Task WrongCurrentPasswordShowsTheServersMessage()
        {
            using var phone = new Phone();
            var change = await OpenChangePassword(await SignIn(phone));

            change.ChangePasswordCommand.OldPassword = "Guess123";
            change.ChangePasswordCommand.NewPassword = change.ChangePasswordCommand.ConfirmNewPassword = "Fresh456";
            change.UcRoundedChangePasswordButton.ButtonCommand.Execute(null);

            // The server's own message text is shown as it is.
            Assert.Equal("The current password is incorrect.", await ReadPopup());
            Assert.IsType<ChangePasswordView>(Phone.Shown);
            Assert.Equal(Phone.Password, Ann(phone).Password);
            // The stored renewal credentials still hold the old password, so a failed change
            // leaves them untouched.
            Assert.Equal(Phone.Password, (await SessionRepository.UserSessionRepository.GetRenewCredentials()).Password);
        }

        [Fact]
        public async Task NotificationSettingTurnedOnIsSaved()
        {
            using var phone = new Phone();
            var notifications = await OpenNotifications(await SignIn(phone));

            // Turning one setting on saves it without clearing the profile's other fields.
            notifications.ConfigureEmailPaymentNotifications.Execute(null);
            await Phone.Until(() => Ann(phone).EmailPaymentNotifications);
            Assert.True(notifications.ProfileData.EmailPaymentNotifications);
            Assert.Equal(("Ann", "12 Elm Street"), (Ann(phone).FirstName, Ann(phone).Address));
        }

        [Fact]
        public async Task TextNotificationWithoutVerifiedMobileAsksForTheNumber()
        {
            using var phone = new Phone();
            var notifications = await OpenNotifications(await SignIn(phone));

            // Without a verified mobile, turning text notifications on opens the number page and
            // leaves the setting off.
            notifications.ConfigureTextPaymentNotifications.Execute(null);
            await Phone.WaitFor<ReceiveTextMessage>();
            Assert.False(notifications.ProfileData.TextPaymentNotifications);
            Assert.False(Ann(phone).TextPaymentNotifications);
        }

        [Fact]
        public async Task WrongCodeLeavesTheMobileNumberUnverified()
        {
            using var phone = new Phone();
            var verify = await RequestCode(await OpenProfile(await SignIn(phone)), "2175550199");

            // Whichever of the two six-digit codes differs from the real one is chosen, so the
            // entered code is always wrong.
            verify.OTP = Ann(phone).MobileCode == "000000" ? "111111" : "000000";
            verify.UcRoundedButton.ButtonCommand.Execute(null);

            // The test waits on IsVerified and !IsBusy, then checks that a message shows, the page
            // stays, and the server leaves the number unverified.
            await Phone.Until(() => verify.IsVerified && !verify.IsBusy);
            Assert.True(verify.ShowMessage);
            Assert.IsType<VerifyMobileView>(Phone.Shown);
            Assert.False(Ann(phone).MobileVerified);
        }

        [Fact]
        public async Task TypedMobileNumberTakesThePhoneMask()
        {
            using var phone = new Phone();
            (await OpenProfile(await SignIn(phone))).MobileNumberGestureCommand.Execute(null);
            var page = await Phone.WaitFor<ReceiveTextMessage>();

            ((Xamarin.Forms.Entry)page.FindByName("txtMobileNumber")).Text = "2175550199";
            // Typing ten digits into the entry fills the view model with the masked form.
            Assert.Equal("(217) 555-0199", ((ReceiveTextMessageViewModel)page.BindingContext).MobileNumber);
        }

        [Fact]
        public async Task MobileNumberIsVerifiedWithTheTextedCode()
        {
            using var phone = new Phone();
            var profile = await OpenProfile(await SignIn(phone));

            var verify = await RequestCode(profile, "(217) 555-0199");

            Message sms;
            lock (phone.Api.State)
                sms = phone.Api.State.LastMessageTo("(217) 555-0199");
            // ReceiveSms delivers the server's text to the phone, and OTP then holds the code from
            // it.
            Assert.True(TestPhone.ReceiveSms(sms.Text));
            Assert.Equal(sms.Code, verify.OTP);
            verify.UcRoundedButton.ButtonCommand.Execute(null);

            await Phone.WaitFor<ProfileView>();
            Assert.True(Ann(phone).MobileVerified);
            Assert.Equal("(217) 555-0199", Ann(phone).MobileNumber);
            // Back on the profile, the loaded data must show the number as verified.
            await Phone.Until(() => profile.ProfileData.MobileNumber == "(217) 555-0199" && profile.ProfileData.MobileVerified);
        }
    }
}
