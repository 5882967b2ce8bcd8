// Stands in for Plugin.Fingerprint's CrossFingerprint: the phone's biometric sensor, set up by
// the test through TestFingerprint (default: no sensor).
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static IFingerprint Current { get; } = new FingerprintDevice();
    }

    /// <summary>
    /// The test's side of the phone's sensor.
    /// </summary>
    public static class TestFingerprint
    {
        static readonly List<AuthenticationRequestConfiguration> _prompts = new List<AuthenticationRequestConfiguration>();

        /// <summary>
        /// The sensor the phone has; None means no sensor.
        /// </summary>
        public static AuthenticationType Sensor { get; set; } = AuthenticationType.None;

        /// <summary>
        /// Whether the phone's owner has enrolled a fingerprint (or face).
        /// </summary>
        public static bool Enrolled { get; set; }

        /// <summary>
        /// What the user does at the next prompt: Succeeded (a matching touch), Failed, Canceled,
        /// FallbackRequested or TooManyAttempts.
        /// </summary>
        public static FingerprintAuthenticationResultStatus NextResult { get; set; } = FingerprintAuthenticationResultStatus.Succeeded;

        /// <summary>
        /// Every prompt shown to the user, in order.
        /// </summary>
        public static IReadOnlyList<AuthenticationRequestConfiguration> Prompts
        {
            get { lock (_prompts) return _prompts.ToArray(); }
        }

        internal static void AddPrompt(AuthenticationRequestConfiguration config)
        {
            lock (_prompts) _prompts.Add(config);
        }
    }

    sealed class FingerprintDevice : IFingerprint
    {
        public Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false)
        {
            var availability = TestFingerprint.Sensor == AuthenticationType.None ? FingerprintAvailability.NoSensor
                : TestFingerprint.Enrolled ? FingerprintAvailability.Available
                : FingerprintAvailability.NoFingerprint;
            return Task.FromResult(availability);
        }

        public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig)
        {
            if (await GetAvailabilityAsync() != FingerprintAvailability.Available)
                return new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.NotAvailable };
            TestFingerprint.AddPrompt(authRequestConfig);
            return new FingerprintAuthenticationResult { Status = TestFingerprint.NextResult };
        }

        public Task<AuthenticationType> GetAuthenticationTypeAsync()
        {
            return Task.FromResult(TestFingerprint.Sensor);
        }
    }
}
