/*
 * Declares a contract with a single parameterless void method, RateApp.
 */
namespace JalneTo.Utility
{
    public interface IAppRating
    {
        void RateApp();
    }
}
