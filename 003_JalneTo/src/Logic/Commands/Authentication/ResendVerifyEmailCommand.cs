namespace JalneTo.Logic.Commands.Authentication
{
    /// <summary>
    /// The email address the verification link is sent to again.
    /// </summary>
    public class ResendVerifyEmailCommand : CommandBase
    {
        public string Email { get; set; }
    }
}
