/*
 * Android renderer for EntryNoBorder that swaps the native entry's background for an invisible
 * shape. The text field then shows no underline or border.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using JalneTo.CustomControls;
using JalneTo.Droid.Renderer;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Graphics;

[assembly: ExportRenderer(typeof(EntryNoBorder), typeof(EntryNoBorderRenderer))]

namespace JalneTo.Droid.Renderer
{
    public class EntryNoBorderRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            ShapeDrawable shapeDrawable = new ShapeDrawable(new RectShape());
            // Alpha 0 on a stroke-only paint means the rectangle draws nothing at all.
            shapeDrawable.Paint.Alpha = 0;
            shapeDrawable.Paint.SetStyle(Paint.Style.Stroke);
            Control.SetBackground(shapeDrawable);
        }

    }
}
