/*
 * Wraps Plugin.Fingerprint behind the app's own request type and enums, so callers receive JalneTo
 * statuses instead of plugin types. Availability checks map the plugin's availability result to
 * FingerprintAvailabilityStatus or to a plain bool. AuthenticateFingerprint builds the plugin
 * configuration from a FingerprintAuthenticationRequest, checks availability again, runs the
 * prompt on the main thread and turns the plugin result into a FingerprintAuthenticationStatus.
 * GetBiomatricType reports whether the device uses fingerprint or face authentication. All members
 * are static and keep no state between calls.
 */
#region NAMESPACES
using System;
using System.Threading.Tasks;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using JalneTo.Contracts;
using JalneTo.View;
#endregion

namespace JalneTo.Utility
{
    /// <summary>
    /// Preserve with AllMembers keeps the nested types and members from being removed by the
    /// Xamarin linker.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Fingerprint
    {
        /// <summary>
        /// Caller options that AuthenticateFingerprint copies into the plugin's
        /// AuthenticationRequestConfiguration; blank titles are skipped, so the plugin defaults
        /// apply.
        /// </summary>
        public class FingerprintAuthenticationRequest
        {
            // Reason provided for authentication (i.e. "Log in to MyApp")
            public string Reason { get; set; }
            // Provide an option to cancel fingerprint authentication and default to own implementation. (Sets cancel title on android)
            public string CancelTitle { get; set; }
            // Provide an option to provide a name of app specific authentication implementation. (Adds a button which if tapped should return cancellation result, default: false)
            public string FallbackTitle { get; set; }
            // Whether to allow alternative authentication method (ex. enter PIN). Ios only, ignored on Android!
            public bool AllowAlternativeAuthentication { get; set; }
        }

        /// <summary>
        /// App-level result of AuthenticateFingerprint, mapped from the plugin's result status.
        /// </summary>
        public enum FingerprintAuthenticationStatus
        {
            Unknown,
            Succeeded,
            FallbackRequested,
            Failed,
            Canceled,
            TooManyAttempts,
            UnknownError,
            NotAvailable
        }

        public enum BiometricAuthenticationType
        {
            None,
            Fingerprint,
            Face
        }

        /// <summary>
        /// App-level availability value returned by CheckFingerprintAvailibility.
        /// </summary>
        public enum FingerprintAvailabilityStatus
        {
            Available,
            NoImplementation,
            NoApi,
            NoPermission,
            NoSensor,
            NoFingerprint,
            Unknown
        }

        #region PUBLIC METHODS
        public static async Task<FingerprintAvailabilityStatus> CheckFingerprintAvailibility()
        {
            // The false argument asks about availability without alternative authentication such
            // as a device PIN.
            FingerprintAvailability fingerprintAvailability = await CrossFingerprint.Current.GetAvailabilityAsync(false);

            switch (fingerprintAvailability)
            {
                case FingerprintAvailability.NoFingerprint:
                    return FingerprintAvailabilityStatus.NoFingerprint;

                case FingerprintAvailability.Available:
                    return FingerprintAvailabilityStatus.Available;

                case FingerprintAvailability.NoPermission:
                    return FingerprintAvailabilityStatus.NoPermission;

                case FingerprintAvailability.Unknown:
                    return FingerprintAvailabilityStatus.Unknown;

                // Any other plugin value, for example NoApi, NoImplementation or NoSensor itself,
                // is reported as NoSensor.
                default:
                    return FingerprintAvailabilityStatus.NoSensor;
            }
        }
        public static async Task<FingerprintAuthenticationStatus> AuthenticateFingerprint(FingerprintAuthenticationRequest request)
        {

            try
            {
                // Stays Failed when the request is null, the sensor is not Available, or the
                // plugin status is not one of those tested below, such as Failed itself.
                FingerprintAuthenticationStatus returnValue = FingerprintAuthenticationStatus.Failed;

                // The plugin prompt is UI work, so it runs on the main thread; this overload
                // awaits the inner async lambda, so returnValue is final before it is returned.
                await Device.InvokeOnMainThreadAsync(async () =>
                {

                    if (request != null)
                    {
                        // The dialog title is the fixed app name; only Reason comes from the
                        // request.
                        AuthenticationRequestConfiguration config = new AuthenticationRequestConfiguration("JalneTo", request.Reason);
                        if (!string.IsNullOrWhiteSpace(request.CancelTitle))
                        {
                            config.CancelTitle = request.CancelTitle;
                        }

                        if (!string.IsNullOrWhiteSpace(request.FallbackTitle))
                        {
                            config.FallbackTitle = request.FallbackTitle;
                        }

                        // Availability is checked again at prompt time rather than relying on an
                        // earlier CheckFingerprintAvailibility call.
                        FingerprintAvailability fingerprintAvailability = await CrossFingerprint.Current.GetAvailabilityAsync(false);

                        if (fingerprintAvailability == FingerprintAvailability.Available)
                        {
                            FingerprintAuthenticationResult authenticate = await CrossFingerprint.Current.AuthenticateAsync(config);

                            // Authenticated is tested before Status, so a successful result is
                            // Succeeded whatever its status value.
                            if (authenticate.Authenticated)
                            {
                                returnValue = FingerprintAuthenticationStatus.Succeeded;
                            }
                            else if (authenticate.Status == FingerprintAuthenticationResultStatus.FallbackRequested)
                            {
                                returnValue = FingerprintAuthenticationStatus.FallbackRequested;
                            }
                            else if (authenticate.Status == FingerprintAuthenticationResultStatus.Canceled)
                            {
                                returnValue = FingerprintAuthenticationStatus.Canceled;
                            }
                            else if (authenticate.Status == FingerprintAuthenticationResultStatus.TooManyAttempts)
                            {
                                returnValue = FingerprintAuthenticationStatus.TooManyAttempts;
                            }
                            else if (authenticate.Status == FingerprintAuthenticationResultStatus.Unknown)
                            {
                                returnValue = FingerprintAuthenticationStatus.Unknown;
                            }
                        }
                    }
                });

                return returnValue;
            }
            catch (Exception)
            {
                // Any exception, including one thrown inside the main-thread lambda, gives Unknown
                // rather than Failed.
                return FingerprintAuthenticationStatus.Unknown;
            }
        }

        /// <summary>
        /// True only for Available; missing permission, no enrolled fingerprint, no sensor or
        /// unknown all give false.
        /// </summary>
        public static async Task<bool> IsTouchIdEnabledOnDevice()
        {
            FingerprintAvailability fingerprintAvailability = await CrossFingerprint.Current.GetAvailabilityAsync(false);
            if (fingerprintAvailability == FingerprintAvailability.Available)
            {
                return true;
            }

            return false;
        }
        #endregion

        public static BiometricAuthenticationType GetBiomatricType()
        {
            // Blocks the calling thread until the plugin task finishes; ConfigureAwait(false) lets
            // that task complete without returning to the caller's captured context.
            var result = CrossFingerprint.Current.GetAuthenticationTypeAsync().ConfigureAwait(false).GetAwaiter().GetResult();

            switch (result)
            {
                case AuthenticationType.Fingerprint:
                    return BiometricAuthenticationType.Fingerprint;
                case AuthenticationType.Face:
                    return BiometricAuthenticationType.Face;
                // Any other authentication type, including none, maps to None.
                default:
                    return BiometricAuthenticationType.None;
            }
        }
    }
}
