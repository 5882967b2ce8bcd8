/*
 * Declares an executer class whose only constructor takes no arguments and does nothing.
 */
using HttpServiceStack.Executer;
using JalneTo.Service.Handlers.Accounts;

namespace JalneTo.Service.Executer
{
    public class APIRequestExecuter
    {
        public APIRequestExecuter()
        {
        }
    }
}
