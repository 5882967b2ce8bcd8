// Stands in for Plugin.LatestVersion's CrossLatestVersion: opening the app's store page is counted.
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.LatestVersion
{
    public static class CrossLatestVersion
    {
        internal static int _storeOpenCount;

        public static LatestVersionImplementation Current { get; } = new LatestVersionImplementation();

        /// <summary>
        /// How many times the app's store page was opened.
        /// </summary>
        public static int StoreOpenCount => _storeOpenCount;
    }

    public class LatestVersionImplementation
    {
        public Task OpenAppInStore()
        {
            Interlocked.Increment(ref CrossLatestVersion._storeOpenCount);
            return Task.CompletedTask;
        }
    }
}
