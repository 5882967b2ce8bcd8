// Stand-in for the phone services of Xamarin.Essentials (the served package only throws off a device):
// secure storage kept in memory, the app's version, the screen, and the launcher that records the addresses it opens.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            values[key] = value;
            return Task.CompletedTask;
        }

        public static Task<string> GetAsync(string key) => Task.FromResult(values.TryGetValue(key, out var value) ? value : null);

        public static bool Remove(string key) => values.TryRemove(key, out _);

        public static void RemoveAll() => values.Clear();
    }

    public static class VersionTracking
    {
        public static string CurrentVersion { get; set; } = "1.0.0";
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// Fixed at 1080 by 1920 at density 2.75 unless a test sets it. In Xamarin.Essentials this
        /// property is read-only and reports the device's screen.
        /// </summary>
        public static DisplayInfo MainDisplayInfo { get; set; } = new DisplayInfo(1080, 1920, 2.75);
    }

    public static class Launcher
    {
        public static List<Uri> Opened { get; } = new List<Uri>();

        public static Task OpenAsync(Uri uri)
        {
            Opened.Add(uri);
            return Task.CompletedTask;
        }
    }

    public static class Permissions
    {
    }
}
