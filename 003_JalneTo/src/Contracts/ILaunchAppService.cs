/*
 * Declares an asynchronous contract whose single method reports its outcome as bool.
 */
using System.Threading.Tasks;

namespace JalneTo.Contracts
{
    public interface ILaunchAppService
    {
        Task<bool> LaunchMailApp();
    }
}
