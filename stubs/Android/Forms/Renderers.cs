// Stands in for Xamarin.Forms.Platform.Android's renderer and effect bases (the members 004's
// renderers use); nothing is drawn, so no renderer is created.
using System.ComponentModel;
using Android.Widget;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using AWebView = Android.Webkit.WebView;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : System.EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> : AViewGroup where TView : View where TNativeView : AView
    {
        protected ViewRenderer() : base(Forms.Context)
        {
        }

        /// <summary>
        /// Element and Control are never set, and OnElementChanged is never called, unlike
        /// Xamarin.Forms, which sets them and calls it when the renderer is given its element.
        /// </summary>
        public TView Element { get; private set; }

        public TNativeView Control { get; private set; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
    }

    public class WebViewRenderer : ViewRenderer<WebView, AWebView>
    {
    }

    public class FormsEditText : EditText
    {
        public FormsEditText(global::Android.Content.Context context) : base(context)
        {
        }
    }

    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
    }

    public abstract class PlatformEffect : PlatformEffect<AViewGroup, AView>
    {
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) => AColor.Argb((int)(self.A * 255), (int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255));
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class PickerRenderer : ViewRenderer<Picker, EditText>
    {
    }
}
