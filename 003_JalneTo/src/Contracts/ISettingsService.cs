/*
 * Declares a contract with a single parameterless void method, OpenSettings.
 */
namespace JalneTo.Contracts
{
    public interface ISettingsService
    {
        void OpenSettings();
    }
}
