// Stands in for Xamarin.Forms' Android platform services: the main thread is the caller's,
// timers fire on the thread pool, animations are off and the screen is the phone's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Util;
using Xamarin.Forms.Internals;
using AApplication = Android.App.Application;

namespace Xamarin.Forms.Platform.Android
{
    sealed class PhonePlatformServices : IPlatformServices
    {
        static readonly HttpClient _http = new();
        static readonly HashSet<Timer> _timers = new();

        public bool IsInvokeRequired => false;

        /// <summary>
        /// Always light here, whereas Xamarin.Forms on Android reads the theme from the device's
        /// night-mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Runs the action inline on the caller's thread before returning, whereas Xamarin.Forms on
        /// Android posts it to the main looper to run later.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => new AnimationsOffTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 14,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Body => 16,
            NamedSize.Caption => 12,
            NamedSize.Header => 96,
            NamedSize.Subtitle => 16,
            NamedSize.Title => 24,
            _ => 14
        };

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => _http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("The phone keeps no application store.");

        public void OpenUriAction(Uri uri) => AApplication.Context.StartActivity(new Intent(Intent.ActionView) { DataString = uri.ToString() }.AddFlags(ActivityFlags.NewTask));

        /// <summary>
        /// Calls back after each interval until the callback returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                    return;
                }
                lock (_timers)
                    _timers.Remove(timer);
                timer.Dispose();
            });
            lock (_timers)
                _timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() => (Forms.Context as global::Android.App.Activity)?.FinishAffinity();

        /// <summary>
        /// Always a zero size here; Xamarin.Forms on Android measures the view's native renderer
        /// against the constraints.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new(Size.Zero);
    }

    /// <summary>
    /// The phone runs with animations off, so Xamarin.Forms ends each animation at once.
    /// </summary>
    sealed class AnimationsOffTicker : Ticker
    {
        public override bool SystemEnabled => false;

        protected override void EnableTimer()
        {
        }

        protected override void DisableTimer()
        {
        }
    }

    sealed class PhoneDeviceInfo : DeviceInfo
    {
        static readonly DisplayMetrics _display = AApplication.Context.Resources.DisplayMetrics;

        public override Size PixelScreenSize => new(_display.WidthPixels, _display.HeightPixels);

        public override Size ScaledScreenSize => new(_display.WidthPixels / _display.Density, _display.HeightPixels / _display.Density);

        public override double ScalingFactor => _display.Density;
    }

    sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary here, so no device styles can be found, unlike Xamarin.Forms on
        /// Android, whose provider fills in the built-in text styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
