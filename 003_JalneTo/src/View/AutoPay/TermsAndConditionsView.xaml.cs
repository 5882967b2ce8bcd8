/*
 * Page that shows HTML text: the string constructor sets the title and the HTML, then binds the
 * page to itself so the XAML can read HtmlText and ScreenTitle.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Resources;

namespace JalneTo.View.AutoPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsAndConditionsView : ContentPage
    {
        HtmlWebViewSource _pageSource;
        public string HtmlText { get; set; }
        public string ScreenTitle { get; set; }

        public TermsAndConditionsView()
        {
            InitializeComponent();
        }
        public TermsAndConditionsView(string html)
        {
            ScreenTitle = Strings.TermsAndConditionsPageTitle;
            HtmlText = html;
            // These properties raise no change notification, so they are filled before binding.
            this.BindingContext = this;
            InitializeComponent();
        }
    }
}
