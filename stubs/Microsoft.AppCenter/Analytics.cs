// Stands in for Microsoft.AppCenter.Analytics: the events reported are kept in memory.
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        static readonly List<string> _trackedEvents = new List<string>();

        /// <summary>
        /// The name of every event reported with TrackEvent, in order.
        /// </summary>
        public static IReadOnlyList<string> TrackedEvents
        {
            get { lock (_trackedEvents) return _trackedEvents.ToArray(); }
        }

        public static void TrackEvent(string name)
        {
            lock (_trackedEvents) _trackedEvents.Add(name);
        }
    }
}
