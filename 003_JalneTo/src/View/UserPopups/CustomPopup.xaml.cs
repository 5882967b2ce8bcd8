/*
 * Shows a title and message through a CustomPopupViewModel. When the page's Disappearing handler
 * runs, it copies the view model's DialogResult into a bindable property that callers can read
 * once the popup closes. The handler subscribed to background clicks does nothing.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.ViewModel;
namespace JalneTo.View.UserPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomPopup : PopupPage
    {
        public static readonly BindableProperty DialogResultProperty = BindableProperty.Create("DialogResult", typeof(bool), typeof(CustomPopup));
        public bool DialogResult
        {
            get { return (bool)GetValue(DialogResultProperty); }
            set { SetValue(DialogResultProperty, value); }
        }
        public CustomPopup(string title, string message) : base()
        {
            InitializeComponent();
            // PopupPage_Disappearing casts BindingContext back to CustomPopupViewModel, so
            // replacing it with another type would throw InvalidCastException there.
            this.BindingContext = new CustomPopupViewModel(this.Navigation, title, message);
            BackgroundClicked += CustomPopup_BackgroundClicked;
        }
        private void CustomPopup_BackgroundClicked(object sender, EventArgs e)
        {
        }
        private void PopupPage_Disappearing(object sender, EventArgs e)
        {
            DialogResult = (((CustomPopupViewModel)this.BindingContext).DialogResult);
        }
    }
}
