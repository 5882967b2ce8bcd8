namespace JalneTo.Logic.Commands.Profile
{
    /// <summary>
    /// The address the user's email is changed to.
    /// </summary>
    public class ChangeEmailCommand : CommandBase
    {
        private string _newEmail;
        public string NewEmail
        {
            get => _newEmail;
            set => SetValue(ref _newEmail, value);
        }
    }
}
