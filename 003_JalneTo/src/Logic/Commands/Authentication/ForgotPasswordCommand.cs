/*
 * Carries the email that AuthenticationCommandInvoker sends to SendForgotPasswordEmail.
 */
namespace JalneTo.Logic.Commands.Authentication
{
    public class ForgotPasswordCommand : CommandBase
    {
        public string Email { get; set; }
    }
}
