/*
 * Declares a contract with one method that returns a hash key string.
 */
namespace JalneTo.Utility
{
   public interface IAppHashKey
    {
        string GetHashKey();
    }
}
