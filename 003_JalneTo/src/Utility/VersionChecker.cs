/*
 * Asks the customer API whether the installed app version, taken from Xamarin Essentials
 * VersionTracking, is the latest. If the call throws, it reports true.
 */
#region NAMESPACES

using System;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using JalneTo.Api;

#endregion
namespace JalneTo.Utility
{
    public class VersionChecker
    {

        public static async Task<bool> IsLatestVersion()
        {
            try
            {
                CustomerApiRequestExecuter aPiRequestExecuter = new CustomerApiRequestExecuter(null);
                return await aPiRequestExecuter.VersionChecker(VersionTracking.CurrentVersion);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // A failed check counts as up to date, so callers continue as if no newer version
                // exists.
                return true;
            }
        }
    }
}
