/*
 * Sends each wallet command to a MobileApiRequestExecuter call that matches the command's runtime
 * type, waits for the reply and passes it through ToCommandResult.
 */
using System.Threading.Tasks;
using JalneTo.Api;

namespace JalneTo.Logic.Commands.Wallet
{
    /// <summary>
    /// Routes each wallet command to its API call and wraps the reply in a CommandResult.
    /// </summary>
    public class WalletCommandInvoker : CommandInvokerBase
    {
        public override async Task<CommandResult> Invoke(CommandBase command)
        {
            // A new executer is built on every Invoke call, so the invoker keeps none between
            // commands.
            var executer = new MobileApiRequestExecuter();
            switch (command)
            {
                case UpdatePaymentMethodCommand c: return ToCommandResult(await executer.UpdatePaymentMethod(c));
                case AddPaymentMethodCommand c: return ToCommandResult(await executer.AddPaymentMethod(c));
                case DeletePaymentMethodCommand c: return ToCommandResult(await executer.DeletePaymentMethod(c));
                case GetBankNameByRoutingNumberCommand c: return ToCommandResult(await executer.GetBankNameByRoutingNumber(c));
            }
            // A command type that matches no case, or a null command, ends here with an empty
            // CommandResult and no exception.
            return new CommandResult();
        }
    }
}
