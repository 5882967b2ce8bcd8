using Android.Graphics.Drawables;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace JalneTo.Droid.Effects
{
    public partial class ListViewHighlightEffect : PlatformEffect
    {
        /// <summary>
        /// Detaching leaves the native view as it is; nothing is reset here.
        /// </summary>
        protected override void OnDetached()
        {
        }
    }
}
