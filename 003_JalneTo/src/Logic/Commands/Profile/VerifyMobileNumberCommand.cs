namespace JalneTo.Logic.Commands.Profile
{
    /// <summary>
    /// The code received on the mobile number being verified.
    /// </summary>
    public class VerifyMobileNumberCommand : CommandBase
    {
        public string VerificationCode { get; set; }
    }
}
