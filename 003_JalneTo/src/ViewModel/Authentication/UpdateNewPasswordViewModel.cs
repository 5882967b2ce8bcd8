/*
 * Lets a user who signed in with a temporary password choose a new one. The constructor stores
 * that temporary password as OldPassword of a ChangePasswordCommand, and the page binds its
 * NewPassword and ConfirmNewPassword. ChangePassword validates the pair and rejects a new password
 * equal to the temporary one. It then takes the e-mail from a LoginViewModel found in the
 * navigation stack. It sends the update with IsBusy held and, on success, confirms and returns to
 * the root page.
 */
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Logic.Commands.Authentication;
using JalneTo.Logic.Commands.Profile;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Authentication
{
    /// <summary>
    /// View model for replacing a temporary password right after signing in with it. A temporary
    /// sign-in saves no session, so the new password is set for the e-mail typed on the login page
    /// (the server allows it once after a temporary sign-in); then the user signs in again.
    /// </summary>
    public class UpdateNewPasswordViewModel : BaseViewModel
    {
        private INavigation _navigation = null;

        private UcRoundedButtonViewModel _ucRoundedChangePasswordButton = null;

        private bool _isBusy = false;

        private ChangePasswordCommand _changePasswordCommand = null;

        public UpdateNewPasswordViewModel(INavigation navigation, string password)
        {
            _navigation = navigation;

            ChangePasswordCommand = new ChangePasswordCommand { OldPassword = password };
        }

        #region Bindable Object
        public UcRoundedButtonViewModel UcRoundedChangePasswordButton
        {
            get
            {
                // Created on first read and cached after that, but its command, text and enabled
                // flag are assigned again on every read.
                if (_ucRoundedChangePasswordButton == null)
                {
                    _ucRoundedChangePasswordButton = new UcRoundedButtonViewModel();
                }
                _ucRoundedChangePasswordButton.ButtonCommand = new Command(async (obj) => await AuthenticationHelper.Run(ChangePassword));
                _ucRoundedChangePasswordButton.ButtonText = Strings.ButtonTitleChangePasswordCaps;
                _ucRoundedChangePasswordButton.IsButtonEnabled = IsBusy;
                return _ucRoundedChangePasswordButton;
            }
            set
            {
                SetValue(ref _ucRoundedChangePasswordButton, value, nameof(UcRoundedChangePasswordButton));
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value, nameof(IsBusy)); }
        }

        public ChangePasswordCommand ChangePasswordCommand
        {
            get { return _changePasswordCommand; }
            set { SetValue(ref _changePasswordCommand, value, nameof(ChangePasswordCommand)); }
        }
        #endregion

        #region Private Methods
        private async Task ChangePassword()
        {
            // There are three gates, in this order: a request already running, the password pair
            // failing validation, and a new password identical to OldPassword, for which Check
            // gets its own message. The == test is an ordinal string comparison, so a change in
            // case alone counts as a new password.
            if (IsBusy || !await AuthenticationHelper.ValidatePassword(ChangePasswordCommand.NewPassword, ChangePasswordCommand.ConfirmNewPassword,
                    Strings.LabelTextNewPassword, Strings.LabelTextConfirmNewPassword)
                || !await AuthenticationHelper.Check(ChangePasswordCommand.OldPassword == ChangePasswordCommand.NewPassword ? Strings.ErrorNewPasswordOldPasswordMatched : null))
                return;

            // The login page below this one holds the e-mail the temporary password was used with.
            var email = _navigation.NavigationStack.Select(page => page.BindingContext).OfType<LoginViewModel>().FirstOrDefault()?.LoginCommand.Email;

            IsBusy = true;
            // Only Email and NewPassword are set. email is null when no page on the stack has a
            // LoginViewModel as its BindingContext, and the request is sent anyway.
            bool updated = await new CustomerApiRequestExecuter(_navigation).UpdatePassword(new UpdatePasswordCommand
            {
                Email = email,
                NewPassword = ChangePasswordCommand.NewPassword
            });
            // IsBusy drops before the result check, so a failure leaves the form usable for
            // another attempt.
            IsBusy = false;
            if (!updated)
                return;

            await Dialog.ShowInformationDialog(Strings.PasswordResetSuccessfullyMessage);
            // Popping to the root drops this page and the login entry beneath it, so the user
            // signs in afresh with the new password.
            await _navigation.PopToRootAsync();
        }
        #endregion
    }
}
