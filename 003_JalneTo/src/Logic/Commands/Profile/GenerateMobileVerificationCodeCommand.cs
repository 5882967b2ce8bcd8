namespace JalneTo.Logic.Commands.Profile
{
    /// <summary>
    /// The mobile number a verification code is sent to.
    /// </summary>
    public class GenerateMobileVerificationCodeCommand : CommandBase
    {
        public string MobileNumber { get; set; }
    }
}
