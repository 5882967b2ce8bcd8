namespace JalneTo.Logic.Commands.Authentication
{
    /// <summary>
    /// Checks the one-time password received by email or phone.
    /// </summary>
    public class VerifyOneTimePasswordCommand : CommandBase
    {
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string OneTimePassword { get; set; }
    }
}
