/*
 * Holds the login page's fields, each set through SetValue so they stay observable, including the
 * show-password toggle.
 */
namespace JalneTo.Logic.Commands.Authentication
{
    /// <summary>
    /// Credentials typed on the login page; IsShowPassword reveals the typed password.
    /// </summary>
    public class LoginCommand : CommandBase
    {
        /// <summary>
        /// No initializers, so Email and Password read null until typed and IsShowPassword starts
        /// false.
        /// </summary>
        private string _email;
        private string _password;
        private bool _isShowPassword;

        public string Email
        {
            get => _email;
            set => SetValue(ref _email, value);
        }

        public string Password
        {
            get => _password;
            set => SetValue(ref _password, value);
        }

        public bool IsShowPassword
        {
            get => _isShowPassword;
            set => SetValue(ref _isShowPassword, value);
        }
    }
}
