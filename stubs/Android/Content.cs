// Stands in for Android.Content: contexts, intents and broadcast receivers.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Util;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public Resources Resources { get; } = new Resources();

        /// <summary>
        /// Always "com.example.jalneto" in this stub, whatever app is running; on Android it is the
        /// installed app's own package name.
        /// </summary>
        public string PackageName => "com.example.jalneto";

        public Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager();

        /// <summary>
        /// Starts the activity the intent asks for; TestPhone.StartedIntents keeps it.
        /// </summary>
        public virtual void StartActivity(Intent intent) => TestPhone.Start(intent, null, 0);
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryAppEmail = "android.intent.category.APP_EMAIL";

        readonly List<string> _categories = new();

        public Intent()
        {
        }

        public Intent(string action) => Action = action;

        public Intent(Context packageContext, Type type) => Component = new ComponentName(packageContext, type);

        public string Action { get; set; }

        public ComponentName Component { get; }

        public ICollection<string> Categories => _categories;

        public ActivityFlags Flags { get; private set; }

        /// <summary>
        /// The address the intent is about (an ActionView's page).
        /// </summary>
        public string DataString { get; internal set; }

        /// <summary>
        /// The extras put in, or null when there are none.
        /// </summary>
        public Bundle Extras { get; private set; }

        public Intent PutExtra(string name, bool value) => Put(name, new Java.Lang.Boxed(value));

        public Intent PutExtra(string name, string value) => Put(name, value == null ? null : new Java.Lang.Boxed(value));

        public Intent PutExtra(string name, IParcelable value) => Put(name, (Java.Lang.Object)value);

        public bool HasExtra(string name) => Extras?.ContainsKey(name) == true;

        public IParcelable GetParcelableExtra(string name) => Extras?.Get(name) as IParcelable;

        public Intent AddCategory(string category)
        {
            _categories.Add(category);
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        Intent Put(string name, Java.Lang.Object value)
        {
            Extras ??= new Bundle();
            Extras.Put(name, value);
            return this;
        }
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Type type) => ClassName = type.FullName;

        public string ClassName { get; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    /// <summary>
    /// Declares a broadcast receiver in the app's manifest.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Permission { get; set; }
    }

    public class ActivityNotFoundException : Java.Lang.Exception
    {
    }
}

namespace Android.Content.Res
{
    public sealed class Resources : Java.Lang.Object
    {
        /// <summary>
        /// Fixed metrics in this stub (1080 × 1920 at density 3); on Android they come from the
        /// device's screen.
        /// </summary>
        public DisplayMetrics DisplayMetrics => DisplayMetrics.Phone;
    }
}

namespace Android.OS
{
    public interface IParcelable : Runtime.IJavaObject
    {
    }

    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, Java.Lang.Object> _values = new();

        public Java.Lang.Object Get(string key) => _values.GetValueOrDefault(key);

        public bool ContainsKey(string key) => _values.ContainsKey(key);

        internal void Put(string key, Java.Lang.Object value) => _values[key] = value;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionSettings = "android.settings.SETTINGS";
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1
    }

    public sealed class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// The phone's screen: 1080 × 1920 pixels at density 3 (360 × 640 dp).
        /// </summary>
        internal static readonly DisplayMetrics Phone = new() { WidthPixels = 1080, HeightPixels = 1920, Density = 3f };

        public int WidthPixels { get; private set; }
        public int HeightPixels { get; private set; }
        public float Density { get; private set; }
    }

    public static class TypedValue
    {
        /// <summary>
        /// Only px and dp exist here, and any other unit throws; Android's TypedValue also converts
        /// sp, pt, in and mm and gives 0 for an unknown unit.
        /// </summary>
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch
        {
            ComplexUnitType.Px => value,
            ComplexUnitType.Dip => value * metrics.Density,
            _ => throw new ArgumentOutOfRangeException(nameof(unit))
        };
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags
    {
        Signatures = 0x40,
        SigningCertificates = 0x8000000
    }

    /// <summary>
    /// The installed app's package; it is signed with this stand-in's own debug certificate.
    /// </summary>
    public sealed class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// Any package name gets an answer and the flags are ignored; Android throws
        /// NameNotFoundException for a package that is not installed and fills signatures only when
        /// asked.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => new PackageInfo { PackageName = packageName };
    }

    public sealed class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public IList<Signature> Signatures { get; } = new[] { new Signature("3082016f30820119a00302010202") };
    }

    public sealed class Signature : Java.Lang.Object
    {
        readonly string _chars;

        public Signature(string chars) => _chars = chars;

        public string ToCharsString() => _chars;
    }
}
