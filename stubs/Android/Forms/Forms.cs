// Stands in for Xamarin.Forms.Platform.Android's Forms: starts Xamarin.Forms on the phone.
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static readonly object _gate = new();
        static bool _initialized;

        /// <summary>
        /// The activity Xamarin.Forms was started with.
        /// </summary>
        public static Context Context { get; private set; }

        /// <summary>
        /// Puts Xamarin.Forms on the in-process phone platform (PhonePlatformServices), registers
        /// the system resources and the renderers and effects, and answers the pages' dialogs.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new PhonePlatformServices();
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            lock (_gate)
            {
                if (_initialized)
                    return;
                _initialized = true;
            }
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            PhoneDialogs.Subscribe();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(System.Type handler, System.Type target) : base(handler, target)
        {
        }
    }
}
