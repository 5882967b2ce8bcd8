/*
 * Android renderer for CurvedLabel that paints the label's native view with a rounded, filled
 * rectangle. The colour and corner radius come from the element. The drawable is built once when
 * the element is attached and rebuilt whenever any element property changes, so edits to either
 * value show up at once.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using JalneTo.CustomControls;
using JalneTo.Droid.Renderer;
using System.ComponentModel;
using Android.Runtime;

[assembly: ExportRenderer(typeof(CurvedLabel), typeof(CurvedLabelRenderer))]

namespace JalneTo.Droid.Renderer
{
    public class CurvedLabelRenderer : LabelRenderer
    {
        /// <summary>
        /// Holds the most recently built background; each rebuild replaces it.
        /// </summary>
        GradientDrawable _gradientBackground;
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            var curvedBox = (CurvedLabel)Element;
            if (curvedBox == null) return;
            _gradientBackground = new GradientDrawable();
            _gradientBackground.SetShape(ShapeType.Rectangle);
            _gradientBackground.SetColor(curvedBox.CurvedBackgroundColor.ToAndroid());
            // The stroke is 4 pixels wide and the same colour as the fill, so it widens the shape
            // without adding a visible border.
            _gradientBackground.SetStroke(4, curvedBox.CurvedBackgroundColor.ToAndroid());
            // CurvedCornerRadius is given in dp and converted to pixels, so corners look the same
            // size on every screen density.
            _gradientBackground.SetCornerRadius(DpToPixels(this.Context, Convert.ToSingle(curvedBox.CurvedCornerRadius)));
            Control.SetBackground(_gradientBackground);
        }
        /// <summary>
        /// Any element property change, related or not, builds a new drawable from the current
        /// colour and radius.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            var curvedBox = (CurvedLabel)Element;
            if (curvedBox == null) return;
            _gradientBackground = new GradientDrawable();
            _gradientBackground.SetShape(ShapeType.Rectangle);
            _gradientBackground.SetColor(curvedBox.CurvedBackgroundColor.ToAndroid());
            _gradientBackground.SetStroke(4, curvedBox.CurvedBackgroundColor.ToAndroid());
            _gradientBackground.SetCornerRadius(DpToPixels(this.Context, Convert.ToSingle(curvedBox.CurvedCornerRadius)));
            Control.SetBackground(_gradientBackground);
        }
        /// <summary>
        /// Scales a dp value by the display density. For example, 8 dp on a screen with density 2.0
        /// becomes 16 px.
        /// </summary>
        public static float DpToPixels(Context context, float valueInDp)
        {
            var metrics = context.Resources.DisplayMetrics;
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, valueInDp, metrics);
        }
    }
}
