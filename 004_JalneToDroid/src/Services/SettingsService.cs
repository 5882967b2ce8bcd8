/*
 * Dependency-service implementation that opens the system Settings screen.
 */
using Android.Content;
using Xamarin.Forms;
using JalneTo.Contracts;
using JalneTo.Droid.Services;

[assembly: Dependency(typeof(SettingsService))]

namespace JalneTo.Droid.Services
{
    public class SettingsService : ISettingsService
    {
        public void OpenSettings()
        {
            Forms.Context.StartActivity(new Intent(Android.Provider.Settings.ActionSettings));
        }
    }
}
