namespace JalneTo.Logic.Commands.Authentication
{
    /// <summary>
    /// Sets a new password for the user found by email or phone number.
    /// </summary>
    public class UpdatePasswordCommand : CommandBase
    {
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string NewPassword { get; set; }
    }
}
