/*
 * Drives a change-password modal: the view binds the old, new and confirm fields of
 * ChangePasswordCommand, and two rounded button view models trigger ChangePassword and Cancel.
 * ChangePassword runs local validation, then sends the command through CustomerApiRequestExecuter.
 * On success it stores the new password in the saved renew credentials, shows a confirmation and
 * closes the modal. Cancel only closes the modal, and validation failures and exceptions are
 * reported through Dialog.
 */
using SessionRepository;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using JalneTo.Api;
using JalneTo.Logic.Commands.Profile;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.ViewModel.Profile
{
    public class ChangePasswordViewModel : BaseViewModel
    {
        private INavigation _navigation = null;

        private UcRoundedButtonViewModel _ucRoundedChangePasswordButton = null;

        private UcRoundedButtonViewModel _ucRoundedCancelButton = null;

        private bool _isBusy = false;

        private ChangePasswordCommand _changePasswordCommand = null;

        private ProfileCommandInvoker _profileCommandInvoker = null;

        public ChangePasswordViewModel(INavigation navigation)
        {
            _navigation = navigation;

            _profileCommandInvoker = new ProfileCommandInvoker();

            ChangePasswordCommand = new ChangePasswordCommand();
        }

        #region Bindable Object
        public UcRoundedButtonViewModel UcRoundedChangePasswordButton
        {
            get
            {
                // The button model is created once, but its command, text and enabled state are
                // reassigned on every read, so each read installs a new Command instance.
                if (_ucRoundedChangePasswordButton == null)
                {
                    _ucRoundedChangePasswordButton = new UcRoundedButtonViewModel();
                }
                _ucRoundedChangePasswordButton.ButtonCommand = new Command(async (obj) => await ChangePassword());
                _ucRoundedChangePasswordButton.ButtonText = Strings.ButtonTitleChangePasswordCaps;
                // Disabled follows IsBusy, which is read here but not raised again for this
                // property when IsBusy changes.
                _ucRoundedChangePasswordButton.IsButtonEnabled = IsBusy;
                return _ucRoundedChangePasswordButton;
            }
            set
            {
                SetValue(ref _ucRoundedChangePasswordButton, value, nameof(UcRoundedChangePasswordButton));
            }
        }

        public UcRoundedButtonViewModel UcRoundedCancelButton
        {
            get
            {
                if (_ucRoundedCancelButton == null)
                {
                    // Same pattern as the change-password button: created once, then reconfigured
                    // on every read.
                    _ucRoundedCancelButton = new UcRoundedButtonViewModel();
                }
                _ucRoundedCancelButton.ButtonCommand = new Command(async (obj) => await Cancel());
                _ucRoundedCancelButton.ButtonText = Strings.ButtonCancelTitle;
                _ucRoundedCancelButton.IsButtonEnabled = IsBusy;
                return _ucRoundedCancelButton;
            }
            set
            {
                SetValue(ref _ucRoundedCancelButton, value, nameof(UcRoundedCancelButton));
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

        /// <summary>
        /// Change password asynchronously
        /// </summary>
        private async Task ChangePassword()
        {
            try
            {
                // Validation shows its own dialog when it fails, so a false result simply ends the
                // method.
                if (await ValidateChangePasswordFields())
                {
                    ShowAPIIndicator();
                    bool result = await new CustomerApiRequestExecuter(_navigation).ChangePassword(ChangePasswordCommand);
                    HideAPIIndicator();
                    // When the request returns false, this method shows nothing itself and the
                    // modal stays open.
                    if (result)
                    {
                        // Updating the saved renew credentials keeps them matching the new
                        // password. This happens before the success dialog and the pop.
                        var renewCredemtials = await UserSessionRepository.GetRenewCredentials();
                        renewCredemtials.Password = ChangePasswordCommand.NewPassword;
                        UserSessionRepository.SaveRenewCredentials(renewCredemtials);
                        await Dialog.ShowInformationDialog(Strings.PasswordResetSuccessfullyMessage);
                        await _navigation.PopModalAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Validate fields while change password
        /// </summary>
        private async Task<bool> ValidateChangePasswordFields()
        {
            /* check old password*/
            if (string.IsNullOrWhiteSpace(ChangePasswordCommand.OldPassword))
            {
                // Checks run in a fixed order: old password present, new and confirm present, new
                // differs from old, pattern, length, then confirm matches. Each failure shows one
                // dialog and returns false, so the user sees only the first problem.
                string errorMessage = Strings.ErrorOldPasswordRequired;
                await Dialog.ShowInformationDialog(errorMessage);
                return false;
            }

            /* check new and confirm new password*/
            if (string.IsNullOrWhiteSpace(ChangePasswordCommand.NewPassword) ||
                string.IsNullOrWhiteSpace(ChangePasswordCommand.ConfirmNewPassword))
            {
                string errorMessage = string.Format(Strings.ErrorChangePasswordAndConfirmPasswordRequired,
                    Strings.LabelTextNewPassword,
                    Strings.LabelTextConfirmNewPassword);

                // The pattern hint is appended so the user learns the password rules along with
                // the missing-field error.
                errorMessage += "\n" + Strings.ErrorInvalidPasswordPattern;

                await Dialog.ShowInformationDialog(errorMessage);
                return false;
            }

            // This is plain string equality, so a new password that differs from the old one only
            // in letter case passes.
            if (ChangePasswordCommand.OldPassword == ChangePasswordCommand.NewPassword)
            {
                await Dialog.ShowInformationDialog(Strings.ErrorNewPasswordOldPasswordMatched);
                return false;
            }

            /* Validation for password pattern */
            Regex regex = new Regex("(?=^[^\\s]{6,}$)(?=.*\\d)(?=.*[a-zA-Z])");
            // The lookaheads require the whole value to be at least 6 non-whitespace characters,
            // with at least one digit and one ASCII letter. For example, "abc123" passes, "abcdef"
            // fails for lack of a digit, and "ab 12cd" fails on the space.
            Match match = regex.Match(ChangePasswordCommand.NewPassword);
            if (!match.Success)
            {
                await Dialog.ShowInformationDialog(Strings.ErrorInvalidPasswordPattern);
                return false;
            }

            // The upper limit is checked separately, so a 31-character value that fits the pattern
            // still fails here.
            if (ChangePasswordCommand.NewPassword.Length > 30)
            {
                await Dialog.ShowInformationDialog(Strings.ErrorInvalidPasswordPatternSize);
                return false;
            }

            /* password and confirm password check*/
            if (!ChangePasswordCommand.NewPassword.Equals(ChangePasswordCommand.ConfirmNewPassword))
            {
                // Equals is ordinal and case-sensitive, so "Abc123" and "abc123" do not match.
                await Dialog.ShowInformationDialog(string.Format(Strings.ErrorPasswordAndConfirmPasswordShouldMatch,
                    Strings.LabelTextNewPassword,
                    Strings.LabelTextConfirmNewPassword));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cancel
        /// </summary>
        private async Task Cancel()
        {
            try
            {
                // Closes the modal without touching the entered fields or the saved credentials.
                await _navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Show API indicator
        /// </summary>
        private void ShowAPIIndicator()
        {
            IsBusy = true;
        }

        /// <summary>
        /// Hide API indicator
        /// </summary>
        private void HideAPIIndicator()
        {
            IsBusy = false;
        }
        #endregion
    }
}
