using Android.Graphics.Drawables;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using JalneTo.Droid.Effects;

[assembly: ResolutionGroupName("JalneToEffects")]
[assembly: ExportEffect(typeof(ListViewHighlightEffect), "ListViewHighlightEffect")]

namespace JalneTo.Droid.Effects
{
    public partial class ListViewHighlightEffect : PlatformEffect
    {
        /// <summary>
        /// A tapped row is shown in a light grey instead of the platform's own highlight.
        /// </summary>
        protected override void OnAttached()
        {
            if (Control is Android.Widget.ListView listView)
            {
                listView.Selector = new ColorDrawable(Xamarin.Forms.Color.FromHex("#E0E0E0").ToAndroid());
            }
        }

        /// <summary>
        /// Detaching leaves the native view as it is; nothing is reset here.
        /// </summary>
        protected override void OnDetached()
        {
        }
    }
}
