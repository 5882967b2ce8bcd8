/*
 * Sets a new password for the account named by the Email and PhoneNumber of the
 * SendOneTimePasswordCommand received from the code-verification step. The constructor sizes the
 * logo and wires UpdatesPasswordCommand to UpdatePassword through AuthenticationHelper.Run.
 * UpdatePassword validates the two entries and calls the customer API with IsBusy raised. On
 * success it confirms with a dialog and pops back to the root page.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Logic.Commands.Authentication;
using JalneTo.Resources;
using JalneTo.Utility;

namespace JalneTo.ViewModel.Authentication
{
    /// <summary>
    /// Last step of the password reset: sets the new password for the e-mail or phone number whose
    /// code was verified, then returns to the login page.
    /// </summary>
    public class ResetPasswordViewModel : BaseViewModel
    {
        private readonly INavigation _navigation;
        /// <summary>
        /// Only its Email and PhoneNumber are read; both go into the update request as they stand.
        /// </summary>
        private readonly SendOneTimePasswordCommand _command;
        private string _newPassword;
        private string _confirmPassword;
        private bool _isBusy;

        public ResetPasswordViewModel(INavigation navigation, SendOneTimePasswordCommand command)
        {
            _navigation = navigation;
            _command = command;

            // The logo size is read once, and LogoHeight and LogoWidth are get-only, so they stay
            // fixed for the life of the page.
            var size = CommonUtility.GetLogoSize();
            LogoHeight = size.Height;
            LogoWidth = size.Width;

            UpdatesPasswordCommand = new Command(async () => await AuthenticationHelper.Run(UpdatePassword));
        }

        public ICommand UpdatesPasswordCommand { get; private set; }

        public double LogoHeight { get; }
        public double LogoWidth { get; }
        public string PageTiteResetPassword => Strings.ButtonTextResetPassword;
        public string ResetPasswordSetNewPasswordLabel => Strings.LabelInfoUpdateNewPassword;
        public string LabelTextNewPassword => Strings.LabelTextNewPassword;
        public string LabelTextConfirmNewPassword => Strings.LabelTextConfirmNewPassword;

        public string NewPassword
        {
            get { return _newPassword; }
            set { SetValue(ref _newPassword, value); }
        }

        public string ConfirmPassword
        {
            get { return _confirmPassword; }
            set { SetValue(ref _confirmPassword, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }

        /// <summary>
        /// UpdatePassword shows a failure itself.
        /// </summary>
        private async Task UpdatePassword()
        {
            // The IsBusy test drops a second tap while a request is out. ValidatePassword receives
            // both entries with their labels, and on false nothing is sent.
            if (IsBusy || !await AuthenticationHelper.ValidatePassword(NewPassword, ConfirmPassword, Strings.LabelTextNewPassword, Strings.LabelTextConfirmNewPassword))
                return;

            IsBusy = true;
            bool updated = await new CustomerApiRequestExecuter(_navigation).UpdatePassword(new UpdatePasswordCommand
            {
                Email = _command.Email,
                PhoneNumber = _command.PhoneNumber,
                NewPassword = NewPassword
            });
            // IsBusy is cleared before the result is checked, so a failed update leaves the page
            // ready for another try.
            IsBusy = false;
            if (!updated)
                return;

            await Dialog.ShowInformationDialog(Strings.PasswordResetSuccessfullyMessage);
            // PopToRootAsync removes the whole reset flow from the stack in one step, not just
            // this page.
            await _navigation.PopToRootAsync();
        }
    }
}
