/*
 * A popup that hands its title and message to a view model, then copies that view model's
 * DialogResult into its own two-way bindable DialogResult when it disappears, so callers or
 * bindings can read the user's choice.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.UserPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountTakeOverPopupView : PopupPage
    {
        public new static readonly BindableProperty DialogResultProperty = BindableProperty.Create("DialogResult", typeof(bool), typeof(AccountTakeOverPopupView), (object)null, BindingMode.TwoWay);
        public new bool DialogResult
        {
            get { return (bool)GetValue(DialogResultProperty); }
            set { SetValue(DialogResultProperty, value); }
        }

        public AccountTakeOverPopupView(string title, string message)
        {
            InitializeComponent();
            // The view model gets this page's Navigation, presumably so it can close the popup
            // itself.
            BindingContext = new ViewModel.AutoPay.AccountTakeOverPopupViewModel(Navigation, title, message);
            BackgroundClicked += AccountTakeOverPopupView_BackgroundClicked;
        }

        private void AccountTakeOverPopupView_BackgroundClicked(object sender, EventArgs e)
        {
        }

        private void PopupPage_Disappearing(object sender, EventArgs e)
        {
            // The cast requires BindingContext to still be the constructor's view model.
            this.DialogResult = ((ViewModel.AutoPay.AccountTakeOverPopupViewModel)this.BindingContext).DialogResult;
        }
    }
}
