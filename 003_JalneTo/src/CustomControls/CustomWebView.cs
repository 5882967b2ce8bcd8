/*
 * A WebView with two extra bindable properties, a Url string and an HtmlWebViewSource named
 * Source; both default to null and bind one-way.
 */
using Xamarin.Forms;

namespace JalneTo.CustomControls
{
    public class CustomWebView : WebView
    {
       
        public static readonly BindableProperty UrlProperty = BindableProperty.Create(
           propertyName: "Url",
            returnType: typeof(string),
            declaringType: typeof(CustomWebView),
            defaultValue: default(string),
             defaultBindingMode: BindingMode.OneWay);

           
                public string Url
                {
                    get { return (string)GetValue(UrlProperty); }
                    set { SetValue(UrlProperty, value); }
                }

        /// <summary>
        /// This registers a separate property named Source on CustomWebView, apart from
        /// WebView.SourceProperty.
        /// </summary>
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(
           propertyName: "Source",
            returnType: typeof(HtmlWebViewSource),
            declaringType: typeof(CustomWebView),
            defaultValue: default(HtmlWebViewSource),
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// new hides WebView.Source rather than overriding it, so code that holds the control as a
        /// WebView reads and sets the base property, not this one.
        /// </summary>
        public new HtmlWebViewSource Source
        {
            get { return (HtmlWebViewSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

       
    }
}
