/*
 * Dispatches payment commands by runtime type, awaiting the matching MobileApiRequestExecuter
 * method and converting its reply through ToCommandResult.
 */
using System.Threading.Tasks;
using JalneTo.Api;

namespace JalneTo.Logic.Commands.Payment
{
    /// <summary>
    /// Routes each payment command to its mobile API call and wraps the reply in a CommandResult.
    /// </summary>
    public class PaymentCommandInvoker : CommandInvokerBase
    {
        public override async Task<CommandResult> Invoke(CommandBase command)
        {
            // A new executer on each call, so no state carries over between payments.
            var executer = new MobileApiRequestExecuter();
            switch (command)
            {
                case BuildCartCommand c: return ToCommandResult(await executer.BuildCart(c));
                case ConfirmCartCommand c: return ToCommandResult(await executer.ConfirmCart(c));
                case CheckoutCartCommand c: return ToCommandResult(await executer.CheckoutCart(c));
                case SchedulePaymentCommand c: return ToCommandResult(await executer.SchedulePayment(c));
                case ProcessSchedulePaymentCommand c: return ToCommandResult(await executer.ProcessSchedulePayment(c));
            }
            // Reached for a null or unlisted command: a result with Status false and no Error.
            return new CommandResult();
        }
    }
}
