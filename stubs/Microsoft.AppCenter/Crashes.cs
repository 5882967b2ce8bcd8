// Stands in for Microsoft.AppCenter.Crashes: the errors reported are kept in memory.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        static readonly List<Exception> _trackedErrors = new List<Exception>();

        /// <summary>
        /// Every error reported with TrackError, in order.
        /// </summary>
        public static IReadOnlyList<Exception> TrackedErrors
        {
            get { lock (_trackedErrors) return _trackedErrors.ToArray(); }
        }

        public static void TrackError(Exception exception)
        {
            lock (_trackedErrors) _trackedErrors.Add(exception);
        }
    }
}
