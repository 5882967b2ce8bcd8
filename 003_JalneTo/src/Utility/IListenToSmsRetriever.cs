/*
 * Declares a contract with one parameterless void method, ListenToSmsRetriever.
 */
namespace JalneTo.Utility
{
    public interface IListenToSmsRetriever
    {
        void ListenToSmsRetriever();
    }
}
