/*
 * Prepares a terms-and-conditions page for a WebView by wrapping an HTML body fragment in a full
 * HTML document with a fixed head. It also keeps a title and a busy flag as bindable properties.
 * The busy flag is set by a private helper and cleared by another when navigation finishes.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace JalneTo.ViewModel.Payment
{
    public class TermsAndConditionsViewModel : BaseViewModel
    {
        private INavigation _navigation;
        private string _title;
        private HtmlWebViewSource _pageSource;
        private bool _isBusy;
        private string _pageData;

        /// <summary>
        /// Only stores the inputs; PageSource stays null until something assigns it.
        /// </summary>
        public TermsAndConditionsViewModel(INavigation navigation, string pageTitle, string pageData)
        {
            _navigation = navigation;
            _pageData = pageData;
            _title = pageTitle;
        }

        private void ShowAPIIndicator()
        {
            IsBusy = true;
        }
        private void HideAPIIndicator()
        {
            IsBusy = false;
        }

        public ICommand WebViewNavigatedCommand { get; set; }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value, "IsBusy"); }
        }

        public string Title
        {
            get => _title;
            set => SetValue(ref _title, value, "Title");
        }

        public HtmlWebViewSource PageSource
        {
            get => _pageSource;
            set => SetValue(ref _pageSource, value, "PageSource");
        }

        public string PageData
        {
            get => _pageData;
            set => SetValue(ref _pageData, value, "PageData");
        }

        /// <summary>
        /// Clears the busy flag once the WebView has finished loading.
        /// </summary>
        private void OnNavigated()
        {
            HideAPIIndicator();
        }

        private HtmlWebViewSource GetTermsAndConditionHTML(string pageData)
        {
            var htmlSource = new HtmlWebViewSource();
            string myHTMLText = "<html class=\"no - js\" lang=\"\"><head><style type=\"text / css\">@charset \"UTF - 8\";[ng\\:cloak],[ng-cloak],[data-ng-cloak],[x-ng-cloak],.ng-cloak,.x-ng-cloak,.ng-hide:not(.ng-hide-animate){display:none !important;}ng\\:form{display:block;}.ng-animate-shim{visibility:hidden;}.ng-anchor{position:absolute;}</style>";
            myHTMLText += "<title> JalneTo</ title>";
            myHTMLText += "<link rel = \"stylesheet\" href = \"../styles/main.css\">";
            myHTMLText += "</ head>";
            myHTMLText += "<body id = \"terms\">";
            // The fragment is inserted as-is, without escaping, so it must already be HTML markup.
            myHTMLText += pageData;
            myHTMLText += "  </ body></ html> ";
            // This cleanup runs over the inserted fragment too. For example, "</ title>" becomes
            // "</title>", and a literal "a < b" in the text becomes "a <b".
            myHTMLText = myHTMLText.Replace("< ", "<").Replace(" >", ">").Replace("</ ", "</");
            htmlSource.Html = myHTMLText;
            return htmlSource;
        }
    }
}
