/*
 * Dependency-service implementation that opens the device's email app. It reports whether one was
 * found as an already-completed task.
 */
using Android.Content;
using Xamarin.Forms;
using JalneTo.Contracts;
using JalneTo.Droid.Services;

[assembly: Dependency(typeof(LaunchAppService))]

namespace JalneTo.Droid.Services
{
    public class LaunchAppService : ILaunchAppService
    {
        public System.Threading.Tasks.Task<bool> LaunchMailApp()
        {
            bool mailAppExists = false;

            try
            {
                Intent intent = new Intent(Intent.ActionMain);
                intent.AddCategory(Intent.CategoryAppEmail);
                // NewTask is needed because Forms.Context may not be an Activity, and Android
                // requires this flag to start an activity from a non-activity context.
                intent.AddFlags(ActivityFlags.NewTask);

                Forms.Context.StartActivity(intent);
                mailAppExists = true;
            }
            catch (ActivityNotFoundException ex)
            {
                mailAppExists = false;
            }

            return System.Threading.Tasks.Task.FromResult(mailAppExists);
        }
    }
}
