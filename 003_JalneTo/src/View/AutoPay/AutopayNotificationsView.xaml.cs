/*
 * Code-behind for a Xamarin.Forms page that binds to a view model built from the page's Navigation
 * and the save-autopay command, and can add a Cancel toolbar item wired to that view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Resources;
using JalneTo.ViewModel.Autopay;

namespace JalneTo.View.Autopay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutopayNotificationsView
    {
        public AutopayNotificationsView(SaveAutopayCommand saveAutopayCommand)
        {
            InitializeComponent();

            BindingContext = new AutopayNotificationsViewModel(Navigation, saveAutopayCommand);
        }

        private void AddCancelToolbarButton(bool isCancelToolbarButtonShow)
        {
            if (isCancelToolbarButtonShow)
            {
                var cancelButton = new ToolbarItem
                {
                    Text = Strings.ToolbarButtonTextCancel,
                    Order = ToolbarItemOrder.Primary,
                    Priority = 1
                };
                // The path string resolves against the page's BindingContext, so it needs the view
                // model with a CancelAutopayCommand property.
                cancelButton.SetBinding(MenuItem.CommandProperty, "CancelAutopayCommand");

                ToolbarItems.Add(cancelButton);
            }
        }
    }
}
