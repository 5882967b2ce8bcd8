/*
 * Code-behind for a page that shows terms-and-conditions or privacy content. The constructor binds
 * a view model built from the title, URL and HTML it receives. It then gives Browser a fixed
 * height that depends on the platform and on whether the page title matches the terms title.
 */
using JalneTo.ViewModel.Authentication;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Resources;

namespace JalneTo.View.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsConditionAndPrivacyPolicyView : ContentPage
    {
        public TermsConditionAndPrivacyPolicyView(string title, string pageURL, string html)
        {
            InitializeComponent();
            this.BindingContext = new TermsConditionAndPrivacyPolicyViewModel(Navigation, title, pageURL, html);

            // Title is read after BindingContext is assigned, so a title bound in XAML can already
            // hold the view model's value.
            if (this.Title == Strings.TermsAndConditionsPageTitle)
            {
                // Terms page: Android and unlisted platforms get 12500, iOS gets 9500.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        Browser.HeightRequest = 12500;
                        break;

                    case Device.iOS:
                        Browser.HeightRequest = 9500;
                        break;

                    default:
                        Browser.HeightRequest = 12500;
                        break;
                }
            }
            else
            {
                // Any other page: Android 5200, iOS 4000, and unlisted platforms 5500, which
                // differs from Android here.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        Browser.HeightRequest = 5200;
                        break;

                    case Device.iOS:
                        Browser.HeightRequest = 4000;
                        break;

                    default:
                        Browser.HeightRequest = 5500;
                        break;
                }
            }
        }

        async void webView_Navigated(object sender, WebNavigatedEventArgs e)
        {
        }
    }
}
