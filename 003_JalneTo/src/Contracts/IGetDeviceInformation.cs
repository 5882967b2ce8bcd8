/*
 * Declares a contract with one method returning a SystemInformation value.
 */
using JalneTo.Utility;

namespace JalneTo.Contracts
{
    public interface IGetDeviceInformation
    {
        SystemInformation GetDeviceDetails();
    }
}
