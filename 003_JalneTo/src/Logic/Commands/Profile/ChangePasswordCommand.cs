namespace JalneTo.Logic.Commands.Profile
{
    /// <summary>
    /// Old and new password; ConfirmNewPassword is only compared with NewPassword on the page.
    /// </summary>
    public class ChangePasswordCommand : CommandBase
    {
        private string _oldPassword;
        private string _newPassword;
        private string _confirmNewPassword;

        public string OldPassword
        {
            get => _oldPassword;
            set => SetValue(ref _oldPassword, value);
        }

        public string NewPassword
        {
            get => _newPassword;
            set => SetValue(ref _newPassword, value);
        }

        public string ConfirmNewPassword
        {
            get => _confirmNewPassword;
            set => SetValue(ref _confirmNewPassword, value);
        }
    }
}
