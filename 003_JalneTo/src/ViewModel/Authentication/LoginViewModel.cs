/*
 * Runs email-and-password sign-in and fingerprint sign-in for the login page. Both paths end in
 * Login, which validates the fields, calls the customer API and unlocks the saved session. It then
 * either shows the fingerprint overlay, when no fingerprint choice has been stored yet, or makes
 * the home view the main page. The overlay's commands store the user's choice through
 * CloseFingerprintOverlay and then go home. IsBusy stops a second sign-in, or a link navigation,
 * from starting while a call is running.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using SessionRepository;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Contracts;
using JalneTo.Logic.Commands.Authentication;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View;
using JalneTo.View.Authentication;
using JalneTo.ViewModel.UserControls;
using static JalneTo.Utility.Fingerprint;

namespace JalneTo.ViewModel.Authentication
{
    /// <summary>
    /// View model for the login page. A successful sign-in unlocks the saved session, offers
    /// fingerprint sign-in once and puts the home view back as the main page.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        private readonly INavigation _navigation;
        /// <summary>
        /// The home page instance is supplied from outside and reused as the main page after
        /// sign-in.
        /// </summary>
        private readonly HomeView _homeView;

        private LoginCommand _loginCommand;
        private bool _isBusy;
        private bool _showFingerPrint;
        private bool _showEnableAppFingerPrint;
        private bool _showConfigureDeviceFingerprint;
        private UcLinkButtonViewModel _ucLinkButtonForgotPassword;
        private UcLinkButtonViewModel _ucLinkButtonCreateAccount;

        public LoginViewModel(INavigation navigation, HomeView homeView)
        {
            _navigation = navigation;
            _homeView = homeView;
            // A fresh LoginCommand holds the email and password the page binds to, and is also
            // what UserLogin receives.
            LoginCommand = new LoginCommand();

            var size = CommonUtility.GetLogoSize();
            LogoHeight = size.Height;
            LogoWidth = size.Width;
            // On tablets the form gets 100 units of margin left and right and none at top and
            // bottom; other devices use the full width.
            ScreenMargin = Device.Idiom == TargetIdiom.Tablet ? new Thickness(100, 0) : new Thickness(0);

            // Each command body goes through AuthenticationHelper.Run, so an exception shows the
            // generic error dialog instead of escaping the command.
            LoginButtonCommand = new Command(async () => await AuthenticationHelper.Run(Login));
            OnPageAppearedCommand = new Command(async () => await AuthenticationHelper.Run(LoginWithFingerprint));
            // Accept stores true, both cancel commands store false, and the configure path stores
            // null, which keeps the choice undecided.
            EnableAppFingerPrintCommand = new Command(() => CloseFingerprintOverlay(true));
            CancelEnableCommand = new Command(() => CloseFingerprintOverlay(false));
            ConfigureDeviceFingerprintCommand = new Command(() =>
            {
                // The choice stays open, so the next sign-in offers fingerprint again once the
                // device has one.
                DependencyService.Get<ISettingsService>()?.OpenSettings();
                CloseFingerprintOverlay(null);
            });
            CancelConfigurationCommand = new Command(() => CloseFingerprintOverlay(false));
        }

        #region Commands
        public ICommand LoginButtonCommand { get; private set; }
        public ICommand OnPageAppearedCommand { get; private set; }
        public ICommand EnableAppFingerPrintCommand { get; private set; }
        public ICommand CancelEnableCommand { get; private set; }
        public ICommand ConfigureDeviceFingerprintCommand { get; private set; }
        public ICommand CancelConfigurationCommand { get; private set; }
        #endregion

        #region Properties
        public double LogoHeight { get; }
        public double LogoWidth { get; }
        public Thickness ScreenMargin { get; }

        public LoginCommand LoginCommand
        {
            get { return _loginCommand; }
            set { SetValue(ref _loginCommand, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }

        /// <summary>
        /// The overlay that holds either the enable prompt or the configure-device prompt.
        /// </summary>
        public bool ShowFingerPrint
        {
            get { return _showFingerPrint; }
            set { SetValue(ref _showFingerPrint, value); }
        }

        public bool ShowEnableAppFingerPrint
        {
            get { return _showEnableAppFingerPrint; }
            set { SetValue(ref _showEnableAppFingerPrint, value); }
        }

        public bool ShowConfigureDeviceFingerprint
        {
            get { return _showConfigureDeviceFingerprint; }
            set { SetValue(ref _showConfigureDeviceFingerprint, value); }
        }

        public UcLinkButtonViewModel UcLinkButtonForgotPassword
        {
            get
            {
                // Built on first read and cached, so every binding gets the same command object.
                if (_ucLinkButtonForgotPassword == null)
                {
                    _ucLinkButtonForgotPassword = new UcLinkButtonViewModel
                    {
                        LinkButtonText = Strings.ForgotPasswordPageTitle,
                        LinkButtonCommand = new Command(async () => await Open(() => new ForgotPasswordView(LoginCommand.Email)))
                    };
                }
                return _ucLinkButtonForgotPassword;
            }
        }

        public UcLinkButtonViewModel UcLinkButtonCreateAccount
        {
            get
            {
                if (_ucLinkButtonCreateAccount == null)
                {
                    _ucLinkButtonCreateAccount = new UcLinkButtonViewModel
                    {
                        LinkButtonText = Strings.LinkButtonTextSignUp,
                        LinkButtonCommand = new Command(async () => await Open(() => new SignUpView()))
                    };
                }
                return _ucLinkButtonCreateAccount;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Takes a factory rather than a page, so the page is built only when navigation actually
        /// happens; ForgotPasswordView therefore receives the email as it stands at the moment of
        /// the tap.
        /// </summary>
        private Task Open(System.Func<Page> page)
        {
            return AuthenticationHelper.Run(async () =>
            {
                // Ignored while a sign-in is running, so a link tapped mid-login pushes no page.
                if (!IsBusy)
                    await _navigation.PushAsync(page());
            });
        }

        private async Task<bool> Validate()
        {
            // Trims in place, so the trimmed email is also what gets sent to the server and what
            // ForgotPasswordView receives.
            LoginCommand.Email = LoginCommand.Email?.Trim();
            // Checks run in order and only the first failure is shown: missing email, then
            // malformed email, then missing password. The password itself is neither trimmed nor
            // pattern-checked here.
            return await AuthenticationHelper.Check(
                string.IsNullOrEmpty(LoginCommand.Email) ? AuthenticationHelper.Required(Strings.LabelTextEmail) :
                !CommonUtility.IsValidEmail(LoginCommand.Email) ? Strings.ErrorInvalidEmailAddress :
                string.IsNullOrEmpty(LoginCommand.Password) ? AuthenticationHelper.Required(Strings.LabelTextPassword) :
                null);
        }

        /// <summary>
        /// UserLogin shows every failure itself and opens the page it calls for (sign-up, verify
        /// e-mail, forgot password, temporary password); only a saved session returns true.
        /// </summary>
        private async Task Login()
        {
            // Validation runs only when not busy, so a second tap neither shows a dialog nor
            // starts a call.
            if (IsBusy || !await Validate())
                return;

            IsBusy = true;
            bool loggedIn = await new CustomerApiRequestExecuter(_navigation).UserLogin(LoginCommand);
            // Cleared before the follow-up steps, so the fingerprint overlay and the home view are
            // reached with IsBusy false.
            IsBusy = false;
            if (!loggedIn)
                return;

            // A saved session starts locked; signing in here is what unlocks it.
            (await UserSessionRepository.GetCurrentSession())?.Unlock();

            // Null means the user has never chosen; true or false skips the offer and goes
            // straight home.
            if (await UserSessionRepository.GetBiometricAuthStatus() == null)
            {
                // Asked once: a device with a sensor but no enrolled finger is sent to its
                // settings, a device without a sensor is not asked.
                var availability = await CheckFingerprintAvailibility();
                ShowEnableAppFingerPrint = availability == FingerprintAvailabilityStatus.Available;
                ShowConfigureDeviceFingerprint = availability == FingerprintAvailabilityStatus.NoFingerprint
                    || availability == FingerprintAvailabilityStatus.NoPermission;
                // Any other availability status leaves both prompts off. The method then falls
                // through to ShowHome without storing anything, so the question is asked again on
                // the next sign-in.
                ShowFingerPrint = ShowEnableAppFingerPrint || ShowConfigureDeviceFingerprint;
                if (ShowFingerPrint)
                    return;
            }
            ShowHome();
        }

        /// <summary>
        /// With fingerprint sign-in enabled, a recognised finger signs in with the stored
        /// credentials.
        /// </summary>
        private async Task LoginWithFingerprint()
        {
            // ShowFingerPrint blocks this while the overlay is up, and only an explicit true
            // enables it, so null and false both do nothing.
            if (IsBusy || ShowFingerPrint || await UserSessionRepository.GetBiometricAuthStatus() != true)
                return;

            var credentials = await UserSessionRepository.GetRenewCredentials();
            // Needs both stored values and a device that currently reports fingerprint sign-in;
            // otherwise the page waits for manual entry.
            if (string.IsNullOrEmpty(credentials?.Email) || string.IsNullOrEmpty(credentials.Password) || !await IsTouchIdEnabledOnDevice())
                return;

            var status = await AuthenticateFingerprint(new FingerprintAuthenticationRequest
            {
                Reason = Strings.ButtonLoginTitle,
                CancelTitle = Strings.ButtonCancelTitle
            });
            // Cancellation or failure leaves the page as it is, with no message.
            if (status != FingerprintAuthenticationStatus.Succeeded)
                return;

            LoginCommand.Email = credentials.Email;
            LoginCommand.Password = credentials.Password;
            // Goes through the normal Login path, so stored credentials are validated and sent
            // just like typed ones; since the stored status is true, no overlay follows.
            await Login();
        }

        /// <summary>
        /// Keeps the user's fingerprint choice (null: not decided) and goes on to the home view.
        /// </summary>
        private void CloseFingerprintOverlay(bool? biometricAuthStatus)
        {
            // The value saved here is what Login and LoginWithFingerprint read on later visits.
            UserSessionRepository.SaveBiometricAuthStatus(biometricAuthStatus);
            ShowHome();
        }

        private void ShowHome()
        {
            // All three flags are reset, so the overlay is hidden if this login page is shown
            // again.
            ShowFingerPrint = ShowEnableAppFingerPrint = ShowConfigureDeviceFingerprint = false;
            // Replaces the whole main page rather than pushing onto the stack, so there is no back
            // step to the login page.
            Application.Current.MainPage = _homeView;
        }
        #endregion
    }
}
