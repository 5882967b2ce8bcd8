/*
 * Shows an update popup with a given title and message, backed by a view model that also receives
 * the page's Navigation. Taps on the background don't close it, and when the page disappears it
 * copies the view model's DialogResult into a two-way bindable property for the caller to read.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JalneTo.ViewModel.Authentication;
using JalneTo.ViewModel.AutoPay;
using JalneTo.View.UserControls;
using Xamarin.Essentials;
using Xamarin.Forms.PlatformConfiguration;
using JalneTo.MarkupExtensions;

namespace JalneTo.View.UserPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Update_PopupView : PopupPage
    {
        public static readonly BindableProperty DialogResultProperty = BindableProperty.Create("DialogResult", typeof(bool), typeof(Update_PopupView), null, BindingMode.TwoWay);
        public bool DialogResult { get { return (bool)GetValue(DialogResultProperty); } set { SetValue(DialogResultProperty, value); } }

        public Update_PopupView(string title,string message)
        {
            InitializeComponent();
            // BindingContext must stay an Update_PopupViewModel, because the disappearing handler
            // casts it back to read DialogResult.
            BindingContext = new Update_PopupViewModel(Navigation,title,message);
            BackgroundClicked += Update_PopupView_BackgroundClicked;
        }
        void Update_PopupView_BackgroundClicked(object sender, EventArgs e)
        {

        }
        protected override bool OnBackgroundClicked()
        {
            // The update can't be dismissed: a tap beside the popup leaves it open.
            return false;
        }
        void PopupPage_Disappearing(object sender, System.EventArgs e)
        {
            // Copies the outcome as the popup leaves the screen, so code holding this page can
            // read the result once it has closed.
            DialogResult = ((Update_PopupViewModel)BindingContext).DialogResult;
        }
    }
}
