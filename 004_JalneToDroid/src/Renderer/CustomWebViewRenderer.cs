/*
 * Android renderer for CustomWebView that loads the element's HTML string straight into the native
 * WebView. Relative resource paths resolve against the app's bundled assets.
 */
using Android.Webkit;
using Xamarin.Forms.Platform.Android;
using JalneTo.Droid.Renderer;
using JalneTo.CustomControls;
using Xamarin.Forms;

[assembly: ExportRenderer(typeof(CustomWebView), typeof(CustomWebViewRenderer))]
namespace JalneTo.Droid.Renderer
{
    public class CustomWebViewRenderer : WebViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            if (Control != null && e.NewElement != null)
            {
                var view = e.NewElement as CustomWebView;
                Control.LoadDataWithBaseURL("file:///android_asset/", view.Source.Html, "text/html", "UTF-8", null);
            }
        }
    }
}
