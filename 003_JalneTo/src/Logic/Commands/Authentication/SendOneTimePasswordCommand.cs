namespace JalneTo.Logic.Commands.Authentication
{
    /// <summary>
    /// Asks for a one-time password, sent to the email or to the phone number.
    /// </summary>
    public class SendOneTimePasswordCommand : CommandBase
    {
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
    }
}
