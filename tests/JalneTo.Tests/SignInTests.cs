/*
 * Drives the app through its view models on a simulated phone, against a stub API server. It
 * covers sign-up with email verification, login errors, password reset by SMS code or temporary
 * password, logout, a revoked session, fingerprint login and an offline start. Each test creates a
 * Phone, disposes it at the end, and waits on pages or conditions through Phone.WaitFor and
 * Phone.Until. The tests read or change the server's State only while holding a lock on it. Small
 * helpers seed a verified customer, fill the login form, dismiss the info popup and wait for the
 * first tab to load.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android;
using JalneTo.Droid;
using JalneTo.Resources;
using JalneTo.View;
using JalneTo.View.Accounts;
using JalneTo.View.Authentication;
using JalneTo.View.Profile;
using JalneTo.View.UserPopups;
using JalneTo.ViewModel;
using JalneTo.ViewModel.Accounts;
using JalneTo.ViewModel.Authentication;
using JalneTo.ViewModel.Profile;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Rg.Plugins.Popup.Services;
using SessionRepository;
using Xamarin.Forms;
using Xunit;
using ApiUser = JalneTo.Stubs.ApiServer.User;

namespace JalneTo.Tests
{
    public class SignInTests
    {
        /// <summary>
        /// Both reset tests set this password, log in with it, and check that the server's user
        /// holds it.
        /// </summary>
        const string NewPassword = "Fresh456";

        /// <summary>
        /// A verified customer whom the server knows already (a precondition, not the job).
        /// </summary>
        static ApiUser Seed(Phone phone, string mobile = null)
        {
            // Verified and TermsAccepted are set so the login tests reach home. The mobile number
            // is needed only by the SMS reset test.
            var user = new ApiUser { Email = Phone.Email, Password = Phone.Password, Verified = true, TermsAccepted = true, FirstName = "Ann", LastName = "Lee", ZipCode = "62701", MobileNumber = mobile };
            lock (phone.Api.State)
            {
                // Taking the id and adding the user happen under the same lock, so they happen
                // together.
                user.Id = phone.Api.State.NextId();
                phone.Api.State.Users.Add(user);
            }
            return user;
        }

        static async Task<LoginViewModel> LogIn(string email, string password)
        {
            // Sets the bound fields and runs the button command, as a tap would. It doesn't wait
            // for the outcome, so callers wait for the next page or popup themselves.
            var login = (LoginViewModel)(await Phone.WaitFor<LoginView>()).BindingContext;
            login.LoginCommand.Email = email;
            login.LoginCommand.Password = password;
            login.LoginButtonCommand.Execute(null);
            return login;
        }

        /// <summary>
        /// Reads the information popup in front and taps its OK button.
        /// </summary>
        static async Task<string> Ok()
        {
            var popup = (CustomPopupViewModel)(await Phone.WaitFor<CustomPopup>()).BindingContext;
            popup.Okcommand.Execute(null);
            // Waiting until the popup is gone keeps a following WaitFor from finding this same
            // popup again.
            await Phone.Until(() => !(Phone.Shown is CustomPopup));
            return popup.MessageText;
        }

        /// <summary>
        /// Waits until the accounts tab has loaded: with no accounts it opens the biller search,
        /// which loads the billers near the user. Nothing is left loading when the test ends.
        /// </summary>
        static async Task AccountsLoaded(HomeView home)
        {
            // The first tab is a NavigationPage. The wait ends only when its current page is the
            // biller search and that view model is no longer busy.
            var tab = (NavigationPage)home.Children[0];
            await Phone.Until(() => tab.CurrentPage is SearchBillersView search && !((SearchBillersViewModel)search.BindingContext).IsBusy);
        }

        [Fact]
        public async Task SignUpVerifyTheEmailAndLogIn()
        {
            using var phone = new Phone();
            // The account is created through the login page's create-account link.
            var login = (LoginViewModel)(await Phone.WaitFor<LoginView>()).BindingContext;
            login.UcLinkButtonCreateAccount.LinkButtonCommand.Execute(null);
            var signUp = (SignUpViewModel)(await Phone.WaitFor<SignUpView>()).BindingContext;
            var form = signUp.CreateAccountCommand;
            (form.FirstName, form.LastName, form.Email, form.PostalCode) = ("Bea", "Roe", "bea@example.com", "62701");
            // Password and confirmation get the same value.
            form.Password = form.ConfirmPassword = Phone.Password;
            signUp.SignUpCommand.Execute(null);
            var verify = (VerifyEmailViewModel)(await Phone.WaitFor<VerifyEmailView>()).BindingContext;

            string link;
            // The link comes from the message the server recorded for the new address. A separate
            // HttpClient opens it, and the server must answer with success.
            lock (phone.Api.State)
                link = phone.Api.State.LastMessageTo("bea@example.com").Link;
            using (var mailApp = new HttpClient())
                Assert.Contains("\"success\":true", await mailApp.GetStringAsync(link));

            // The verify page's button leads on, and phone.SignIn then logs in and returns the
            // home page.
            verify.UcRoundedButton.ButtonCommand.Execute(null);
            var home = await phone.SignIn("bea@example.com", Phone.Password);
            // After login, the first tab is the one shown.
            Assert.Same(home.Children[0], home.CurrentPage);
            await AccountsLoaded(home);
            // The user created by sign-up ends up verified on the server.
            lock (phone.Api.State)
                Assert.True(phone.Api.State.FindUser("bea@example.com").Verified);
        }

        [Fact]
        public async Task WrongPasswordShowsTheServersMessageAndStaysOnLogin()
        {
            using var phone = new Phone();
            Seed(phone);
            await LogIn(Phone.Email, "Wrong123");
            // The popup shows the server's own message text, not an app string.
            Assert.Equal("The password is incorrect.", await Ok());
            await Phone.WaitFor<LoginView>();
            // Only the login page is on the stack, and no session was stored.
            Assert.Single(Application.Current.MainPage.Navigation.NavigationStack);
            Assert.Null(await UserSessionRepository.GetCurrentSession());
        }

        [Fact]
        public async Task UnknownEmailLeadsToSignUp()
        {
            using var phone = new Phone();
            var login = await LogIn("nobody@example.com", Phone.Password);
            // After the email-not-found popup, the app opens sign-up and resets the login email
            // field to an empty string.
            Assert.Equal(Strings.ErrorMessageEmailNotFound, await Ok());
            await Phone.WaitFor<SignUpView>();
            Assert.Equal("", login.LoginCommand.Email);
        }

        [Fact]
        public async Task UnverifiedEmailLeadsToVerifyEmailWhichSendsTheLinkAgain()
        {
            using var phone = new Phone();
            var user = Seed(phone);
            lock (phone.Api.State)
                user.Verified = false;
            await LogIn(Phone.Email, Phone.Password);
            var verify = (VerifyEmailViewModel)(await Phone.WaitFor<VerifyEmailView>()).BindingContext;
            // The resend link's popup joins the app string and the email with one space. The
            // server must then hold a message with a link for that address.
            verify.UcResendConfirmation.LinkButtonCommand.Execute(null);
            Assert.Equal($"{Strings.LabelTextWeHaveSentConfirmationEmailTo} {Phone.Email}", await Ok());
            lock (phone.Api.State)
                Assert.NotNull(phone.Api.State.LastMessageTo(Phone.Email)?.Link);
        }

        [Fact]
        public async Task ResetForgottenPasswordWithTheCodeFromAnSms()
        {
            using var phone = new Phone();
            // Seeds the mobile number so the reset code can go by SMS.
            var user = Seed(phone, mobile: "5551234567");
            var login = (LoginViewModel)(await Phone.WaitFor<LoginView>()).BindingContext;
            login.UcLinkButtonForgotPassword.LinkButtonCommand.Execute(null);
            var forgot = (ForgotPasswordViewModel)(await Phone.WaitFor<ForgotPasswordView>()).BindingContext;
            // The number is typed formatted, yet the SMS is recorded under the plain digits, so
            // the app must match the two.
            forgot.UserData = "(555) 123-4567";
            forgot.SendOneTimesPasswordCommand.Execute(null);
            var code = (ValidateVerificationCodeViewModel)(await Phone.WaitFor<ValidateVerificationCodeView>()).BindingContext;

            JalneTo.Stubs.ApiServer.Message sms;
            lock (phone.Api.State)
                sms = phone.Api.State.LastMessageTo("5551234567");
            // Once the SMS text reaches the simulated phone, the code field fills with the code
            // without any typing; the test waits for that.
            Assert.True(TestPhone.ReceiveSms(sms.Text));
            await Phone.Until(() => code.UserData == sms.Code);
            code.UcRoundedButton.ButtonCommand.Execute(null);

            var reset = (ResetPasswordViewModel)(await Phone.WaitFor<ResetPasswordView>()).BindingContext;
            reset.NewPassword = reset.ConfirmPassword = NewPassword;
            reset.UpdatesPasswordCommand.Execute(null);
            Assert.Equal(Strings.PasswordResetSuccessfullyMessage, await Ok());
            await Phone.WaitFor<LoginView>();
            // Logging in with the new password must reach the loaded accounts tab, and the
            // server's user must hold that password.
            await AccountsLoaded(await phone.SignIn(Phone.Email, NewPassword));
            lock (phone.Api.State)
                Assert.Equal(NewPassword, user.Password);
        }

        [Fact]
        public async Task TemporaryPasswordIsReplacedByANewOne()
        {
            using var phone = new Phone();
            var user = Seed(phone);
            lock (phone.Api.State)
                (user.ResetCode, user.ResetCodeExpires) = ("246810", DateTime.UtcNow.AddMinutes(15));
            await LogIn(Phone.Email, "246810");
            // Logging in with that code opens the update-password page instead of home.
            var update = (UpdateNewPasswordViewModel)(await Phone.WaitFor<UpdateNewPasswordView>()).BindingContext;
            update.ChangePasswordCommand.NewPassword = update.ChangePasswordCommand.ConfirmNewPassword = NewPassword;
            update.UcRoundedChangePasswordButton.ButtonCommand.Execute(null);
            Assert.Equal(Strings.PasswordResetSuccessfullyMessage, await Ok());
            await Phone.WaitFor<LoginView>();
            await AccountsLoaded(await phone.SignIn(Phone.Email, NewPassword));
            lock (phone.Api.State)
                Assert.Equal(NewPassword, user.Password);
        }

        [Fact]
        public async Task LogOutReturnsToLogin()
        {
            using var phone = new Phone();
            var user = Seed(phone);
            // Links one utility account to the user, so the first tab shows a non-empty account
            // list rather than the biller search.
            lock (phone.Api.State)
                phone.Api.State.Accounts.Add(new JalneTo.Stubs.ApiServer.UserAccount { Id = phone.Api.State.NextId(), User = user, Account = phone.Api.State.UtilityAccounts.First() });
            var home = await phone.SignIn();
            // The accounts view model is the binding context of the first tab's root page.
            var accounts = (AccountsViewModel)((NavigationPage)home.Children[0]).RootPage.BindingContext;
            await Phone.Until(() => accounts.UserAccountList?.Count > 0 && !accounts.IsBusy);
            // Selecting the last tab brings up settings.
            home.CurrentPage = home.Children.Last();
            var settings = (SettingViewModel)(await Phone.WaitFor<SettingView>()).BindingContext;
            settings.LogoutCommand.Execute(null);
            await Phone.WaitFor<LoginView>();
            Assert.Null(await UserSessionRepository.GetCurrentSession());
            // Logging out goes back to the first tab, which reloads on the way out.
            await Phone.Until(() => !accounts.IsBusy);
        }

        [Fact]
        public async Task SessionEndedOnTheServerLeadsBackToLogin()
        {
            using var phone = new Phone();
            var user = Seed(phone);
            lock (phone.Api.State)
                phone.Api.State.Accounts.Add(new JalneTo.Stubs.ApiServer.UserAccount { Id = phone.Api.State.NextId(), User = user, Account = phone.Api.State.UtilityAccounts.First() });
            var home = await phone.SignIn();
            var accounts = (AccountsViewModel)((NavigationPage)home.Children[0]).RootPage.BindingContext;
            await Phone.Until(() => accounts.UserAccountList?.Count > 0 && !accounts.IsBusy);
            lock (phone.Api.State)
                phone.Api.State.Sessions.ForEach(session => session.Revoked = true);

            // A refresh sends a request, and the app must end on the login page inside a
            // NavigationPage.
            accounts.RefreshAccountListcommand.Execute(null);
            await Phone.Until(() => Application.Current.MainPage is NavigationPage page && page.CurrentPage is LoginView);
        }

        [Fact]
        public async Task EmptyOrUnknownEmailOnForgotPasswordIsRefusedThenTheCodeGoesByEmail()
        {
            using var phone = new Phone();
            Seed(phone);
            var login = (LoginViewModel)(await Phone.WaitFor<LoginView>()).BindingContext;
            login.UcLinkButtonForgotPassword.LinkButtonCommand.Execute(null);
            var forgot = (ForgotPasswordViewModel)(await Phone.WaitFor<ForgotPasswordView>()).BindingContext;
            // Sending with the field empty shows the required-field message, filled with the email
            // label.
            forgot.SendOneTimesPasswordCommand.Execute(null);
            Assert.Equal(string.Format(Strings.REQUIRD_FEILD_EXPERESSION, Strings.LabelTextEmail), await Ok());

            await Phone.WaitFor<ForgotPasswordView>();
            const string unknown = "We could not find an account with this e-mail address or phone number.";
            forgot.UserData = "nobody@example.com";
            forgot.SendOneTimesPasswordCommand.Execute(null);
            Assert.Equal(unknown, await Ok());
            // The unknown-address message must also appear in the recorded dialogs, not only in
            // the popup.
            await Phone.Until(() => TestPhone.Dialogs.Any(dialog => dialog.Message == unknown));

            await Phone.WaitFor<ForgotPasswordView>();
            forgot.UserData = Phone.Email;
            forgot.SendOneTimesPasswordCommand.Execute(null);
            await Phone.WaitFor<ValidateVerificationCodeView>();
            // The confirmation for a known email is the last recorded dialog, and the app then
            // opens the code page.
            Assert.Equal($"A verification code was sent to {Phone.Email}.", TestPhone.Dialogs.Last().Message);
            // No code page was opened for the unknown address.
            Assert.Single(Phone.Shown.Navigation.NavigationStack.OfType<ValidateVerificationCodeView>());
            // The server recorded a code for the email.
            lock (phone.Api.State)
                Assert.NotNull(phone.Api.State.LastMessageTo(Phone.Email).Code);
        }

        [Fact]
        public async Task FingerprintLogsInWithTheStoredCredentials()
        {
            using var phone = new Phone();
            (TestFingerprint.Sensor, TestFingerprint.Enrolled, TestFingerprint.NextResult) = (AuthenticationType.Fingerprint, true, FingerprintAuthenticationResultStatus.Succeeded);
            try
            {
                Seed(phone);
                var login = await LogIn(Phone.Email, Phone.Password);
                // After a successful login, the page offers to enable fingerprint, and enabling it
                // goes on to home.
                await Phone.Until(() => login.ShowEnableAppFingerPrint);
                login.EnableAppFingerPrintCommand.Execute(null);
                await AccountsLoaded((HomeView)Application.Current.MainPage);

                // The user leaves the app and opens it again: the stored session comes back locked.
                int prompts = TestFingerprint.Prompts.Count;
                UserSessionRepository.ClearCurrentSession();
                TestPhone.Launch(new MainActivity());
                await Phone.Until(() => TestFingerprint.Prompts.Count > prompts && Application.Current.MainPage is HomeView);
                // The prompt unlocked the session that ClearCurrentSession had left locked.
                Assert.False((await UserSessionRepository.GetCurrentSession()).IsLocked());
                await AccountsLoaded((HomeView)Application.Current.MainPage);
                // Two server sessions: one from the password login and one from the fingerprint
                // login after the relaunch.
                lock (phone.Api.State)
                    Assert.Equal(2, phone.Api.State.Sessions.Count);
            }
            finally
            {
                (TestFingerprint.Sensor, TestFingerprint.Enrolled) = (AuthenticationType.None, false);
            }
        }

        [Fact]
        public async Task OfflineStartReachesLoginAndErrorDetailsGoToSupport()
        {
            using var phone = new Phone();
            await Phone.WaitFor<LoginView>();
            // The user opens the app again without network: the update check gets no answer.
            phone.Api.Dispose();
            TestPhone.Launch(new MainActivity());
            // The queued answers go, in order, to the next alert and action sheet. The action
            // sheet picks the show-details button.
            TestPhone.AlertAnswers.Enqueue(false);
            TestPhone.ActionSheetAnswers.Enqueue(Strings.ButtonShowDetailsTitle);
            await LogIn(Phone.Email, Phone.Password);

            var details = (ErrorMessageViewModel)(await Phone.WaitFor<ErrorMessage>()).BindingContext;
            // The last alert shown is the generic something-went-wrong message.
            Assert.Equal(Strings.ErrorMessageOopsSomethingWentWrong, TestPhone.Dialogs.Last(d => d.Kind == "Alert").Message);
            details.ShareDetailsButtonCommand.Execute(null);
            // Sharing the details opens a mailto link to support.
            Assert.StartsWith("mailto:support@mail.example", Xamarin.Essentials.Launcher.Opened.Last().ToString());
            details.OkButtonCommand.Execute(null);
            await Phone.WaitFor<LoginView>();
            // OK closes the details, leaving the login page in front and no popup on the stack.
            Assert.Empty(PopupNavigation.PopupStack);

            // This time the action sheet picks sharing with developers, which must end in a dialog
            // titled "Error Details".
            TestPhone.AlertAnswers.Enqueue(false);
            TestPhone.ActionSheetAnswers.Enqueue(Strings.ButtonShareDetailsToDevelopersTitle);
            await LogIn(Phone.Email, Phone.Password);
            await Phone.Until(() => TestPhone.Dialogs.Last().Title == "Error Details");
        }
    }
}
