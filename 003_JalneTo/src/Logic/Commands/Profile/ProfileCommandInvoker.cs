/*
 * Sends each profile command to its matching call on a new customer API executer, awaits it and
 * wraps the reply through ToCommandResult, so null, false or 0 count as failure.
 */
using System.Threading.Tasks;
using JalneTo.Api;

namespace JalneTo.Logic.Commands.Profile
{
    /// <summary>
    /// Routes each profile command to its customer API call and wraps the reply in a CommandResult.
    /// </summary>
    public class ProfileCommandInvoker : CommandInvokerBase
    {
        public override async Task<CommandResult> Invoke(CommandBase command)
        {
            var executer = new CustomerApiRequestExecuter(null);
            switch (command)
            {
                case ChangePasswordCommand c: return ToCommandResult(await executer.ChangePassword(c));
                case ChangeEmailCommand c: return ToCommandResult(await executer.ChangeEmail(c));
                case GenerateMobileVerificationCodeCommand c: return ToCommandResult(await executer.GenerateMobileVerificationCode(c));
                case VerifyMobileNumberCommand c: return ToCommandResult(await executer.VerifyMobileNumber(c));
            }
            // Any other command, or null, matches no case and gets a default result: Status false,
            // with no data and no error.
            return new CommandResult();
        }
    }
}
