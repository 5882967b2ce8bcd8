/*
 * A Label that carries a corner radius and a background color as bindable properties; the class
 * itself only stores them through SetValue and GetValue.
 */
using Xamarin.Forms;

namespace JalneTo.CustomControls
{
    public class CurvedLabel : Label
    {
        /// <summary>
        /// A plain CLR property, not a BindableProperty, so a binding cannot target it.
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// The default must be the double 0.0, because BindableProperty.Create checks the default
        /// against typeof(double) and an int 0 would fail.
        /// </summary>
        public static readonly BindableProperty CurvedCornerRadiusProperty =
         BindableProperty.Create("CurvedCornerRadius", typeof(double), typeof(CurvedLabel), 0.0, BindingMode.TwoWay);
        public double CurvedCornerRadius
        {
            set { SetValue(CurvedCornerRadiusProperty, value); }
            get { return (double)GetValue(CurvedCornerRadiusProperty); }
        }

        public static readonly BindableProperty CurvedBackgroundColorProperty =
        BindableProperty.Create("CurvedBackgroundColor", typeof(Color), typeof(CurvedLabel), Color.Default, BindingMode.TwoWay);
        public Color CurvedBackgroundColor
        {
            set { SetValue(CurvedBackgroundColorProperty, value); }
            get { return (Color)GetValue(CurvedBackgroundColorProperty); }
        }

    

    }
}
