/*
 * Android renderer applied to every Xamarin.Forms Picker that removes the native control's
 * background and sets its margins and padding to zero. The picker then draws without its default
 * frame or inset.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Picker), typeof(JalneTo.Droid.Renderer.BorderlessPickerRenderer))]
namespace JalneTo.Droid.Renderer
{
    public class BorderlessPickerRenderer : Xamarin.Forms.Platform.Android.AppCompat.PickerRenderer
    {
        public static void Init() { }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            // Styling runs only on the first attach. A renderer that is handed a new element later
            // keeps the settings it already applied.
            if (e.OldElement == null)
            {
                Control.Background = null;
                var layoutParams = new Android.Views.ViewGroup.MarginLayoutParams(Control.LayoutParameters);
                layoutParams.SetMargins(0, 0, 0, 0);
                LayoutParameters = layoutParams;
                Control.LayoutParameters = layoutParams;

                Control.SetPadding(0, 0, 0, 0);
                SetPadding(0, 0, 0, 0);
            }
        }
    }
}
