/*
 * Dependency-service implementation that returns the app's hash key, computed by AppHashKeyHelper
 * from the application context.
 */
using System;
using Microsoft.AppCenter.Crashes;
using JalneTo.Droid.Services;
using JalneTo.Utility;

[assembly: Xamarin.Forms.Dependency(typeof(AppHashKey))]

namespace JalneTo.Droid.Services
{
    public class AppHashKey : IAppHashKey
    {
        public string GetHashKey()
        {
            try
            {
                return AppHashKeyHelper.GetAppHashKey(Android.App.Application.Context);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // After the exception is reported to App Center, the literal "Failed" is returned
                // in place of a key. Callers must treat that value as an error.
                return "Failed";
            }

        }
    }
}
