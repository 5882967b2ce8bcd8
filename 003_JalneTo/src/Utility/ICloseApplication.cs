/*
 * Declares a contract with a single parameterless void method, closeApplication.
 */
namespace JalneTo.Utility
{
    public interface ICloseApplication
    {
        void closeApplication();
    }
}
