/*
 * Dispatches account commands by runtime type: each case awaits the matching
 * MobileApiRequestExecuter method and converts its reply through ToCommandResult, so a null, false
 * or long 0 reply becomes a failed result.
 */
using System.Threading.Tasks;
using JalneTo.Api;

namespace JalneTo.Logic.Commands.Account
{
    /// <summary>
    /// Routes each account command to its mobile API call and wraps the reply in a CommandResult.
    /// </summary>
    public class AccountCommandInvoker : CommandInvokerBase
    {
        public override async Task<CommandResult> Invoke(CommandBase command)
        {
            // A new executer on each call; nothing is kept between invocations.
            var executer = new MobileApiRequestExecuter();
            switch (command)
            {
                // An exception from an awaited call leaves Invoke as a faulted task, not as a
                // failed CommandResult.
                case AccountDetailsCommand c: return ToCommandResult(await executer.GetAccountDetails(c));
                case LocateAccountCommand c: return ToCommandResult(await executer.LocateAccount(c));
                case AddAccountCommand c: return ToCommandResult(await executer.AddNewAccount(c));
                case AccountsWithPayersCommand c: return ToCommandResult(await executer.AddAccountWithPayers(c));
                case RemoveAccountCommand c: return ToCommandResult(await executer.RemoveAccount(c));
                case EnablePaperlessCommand c: return ToCommandResult(await executer.EnableDisablePaperless(c));
                case AccountTakeOverCommand c: return ToCommandResult(await executer.AccountTakeOver(c));
            }
            // Reached for a null or unlisted command: Status stays false, Error and Data stay
            // null.
            return new CommandResult();
        }
    }
}
