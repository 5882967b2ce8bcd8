// Stands in for Java.Lang and Android.Runtime: the Java object base and the binding helpers.
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject
    {
        public static explicit operator string(Object value) => value?.ToString();
    }

    public class Exception : System.Exception
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A plain value (string, bool) kept where Android keeps Java objects, as in a Bundle.
    /// </summary>
    sealed class Boxed : Object
    {
        readonly object _value;

        internal Boxed(object value) => _value = value;

        public override string ToString() => _value.ToString();
    }
}

namespace Android.Runtime
{
    public interface IJavaObject
    {
    }

    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject => (TResult)instance;
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Brings the resource ids of referenced libraries up to date; there are none here.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Java.Util
{
    /// <summary>
    /// The phone's language and country, as set in its settings.
    /// </summary>
    public sealed class Locale : Java.Lang.Object
    {
        readonly string _language, _country;

        public Locale(string language, string country)
        {
            _language = language;
            _country = country;
        }

        public static Locale Default { get; set; } = new Locale("en", "US");

        public override string ToString() => string.IsNullOrEmpty(_country) ? _language : _language + "_" + _country;
    }
}
