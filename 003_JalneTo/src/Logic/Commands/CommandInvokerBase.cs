using System.Threading.Tasks;

namespace JalneTo.Logic.Commands
{
    /// <summary>
    /// Runs a command and reports its outcome.
    /// </summary>
    public abstract class CommandInvokerBase
    {
        public abstract Task<CommandResult> Invoke(CommandBase command);

        /// <summary>
        /// Wraps the reply of an Api executer call: a CommandResult passes through; null, false and
        /// 0 are failures, anything else is the data of a success.
        /// </summary>
        protected static CommandResult ToCommandResult(object data)
        {
            if (data is CommandResult result)
                return result;
            return new CommandResult { Status = data != null && !false.Equals(data) && !0L.Equals(data), Data = data };
        }
    }
}
