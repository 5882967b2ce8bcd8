// Stands in for Android.Graphics: colours, paints and drawables (kept as values; nothing is drawn).
namespace Android.Graphics
{
    public struct Color
    {
        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public static Color Gray => new(0x88, 0x88, 0x88, 0xFF);

        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color Argb(int alpha, int red, int green, int blue) => new((byte)red, (byte)green, (byte)blue, (byte)alpha);

        public int ToArgb() => A << 24 | R << 16 | G << 8 | B;

        public static implicit operator int(Color color) => color.ToArgb();
    }

    public class Paint : Java.Lang.Object
    {
        public enum Style
        {
            Fill,
            Stroke,
            FillAndStroke
        }

        public int Alpha { get; set; } = 0xFF;

        internal Style PaintStyle { get; private set; }

        public void SetStyle(Style style) => PaintStyle = style;
    }
}

namespace Android.Graphics.Drawables
{
    using Android.Graphics.Drawables.Shapes;

    public abstract class Drawable : Java.Lang.Object
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) => Color = color;

        public Color Color { get; }
    }

    public enum ShapeType
    {
        Rectangle,
        Oval,
        Line,
        Ring
    }

    public class GradientDrawable : Drawable
    {
        internal ShapeType Shape { get; private set; }
        internal int FillColor { get; private set; }
        internal int StrokeWidth { get; private set; }
        internal int StrokeColor { get; private set; }
        internal float CornerRadius { get; private set; }

        public void SetShape(ShapeType shape) => Shape = shape;

        public void SetColor(int argb) => FillColor = argb;

        public void SetStroke(int width, int color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }

        public void SetCornerRadius(float radius) => CornerRadius = radius;
    }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable(Shape shape) => DrawnShape = shape;

        public Paint Paint { get; } = new Paint();

        internal Shape DrawnShape { get; }
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object
    {
    }

    public class RectShape : Shape
    {
    }
}
