/*
 * Xamarin.Forms page that builds its XAML layout and binds it to a view model made from the page
 * title and URL.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.ViewModel.Payment;

namespace JalneTo.View.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsAndConditionsView : ContentPage
    {
        public TermsAndConditionsView(string title, string pageURL)
        {
            InitializeComponent();
            // Set after InitializeComponent so that bindings resolve on the built controls; the
            // view model gets this page's Navigation for page changes.
            this.BindingContext = new TermsAndConditionsViewModel(base.Navigation, title, pageURL);
        }

        private async void webView_Navigated(object sender, WebNavigatedEventArgs e)
        {
           
        }
    }
}
