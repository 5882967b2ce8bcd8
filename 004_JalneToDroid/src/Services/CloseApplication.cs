/*
 * Dependency-service implementation that closes the app from shared code.
 */
using Android.App;
using Xamarin.Forms;
using JalneTo.Droid.Services;
using JalneTo.Utility;

[assembly: Xamarin.Forms.Dependency(typeof(CloseApplication))]

namespace JalneTo.Droid.Services
{
    public class CloseApplication : ICloseApplication
    {
        public void closeApplication()
        {
            var activity = (Activity)Forms.Context;
            // FinishAffinity finishes this activity and every activity below it in the task that
            // shares its affinity.
            activity.FinishAffinity();
        }
    }

}
