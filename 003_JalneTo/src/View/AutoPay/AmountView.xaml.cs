/*
 * Lets the user enter an autopay amount, keeping the values on the SaveAutopayCommand passed in,
 * which is shared through the view model. The constructor builds that view model with this page's
 * Navigation, binds it, and adds a Cancel toolbar item. The two unfocus handlers make the pay
 * amount and the max pay amount exclusive: leaving one entry non-blank clears the other.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Resources;
using JalneTo.ViewModel.Autopay;

namespace JalneTo.View.Autopay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AmountView : ContentPage
    {

        /// <summary>
        /// Set once in the constructor; the handlers use it to reach the shared command.
        /// </summary>
        AmountViewModel _amountViewModel;

        public AmountView(SaveAutopayCommand saveAutopayCommand)
        {
            InitializeComponent();
            _amountViewModel = new AmountViewModel(Navigation, saveAutopayCommand);
            BindingContext = _amountViewModel;
            AddCancelToolbarButton(true);

        }

        private void maxPayMaountEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // Whitespace-only text counts as empty, so nothing is cleared.
            if (!string.IsNullOrWhiteSpace((sender as Entry).Text))
            {
                _amountViewModel.SaveAutopayCommand.PayAmount = "";
            }
        }


        void AddCancelToolbarButton(bool isCancelToolbarButtonShow)
        {
            if(isCancelToolbarButtonShow == true)
            {
                ToolbarItem toolbarItem = new ToolbarItem
                {
                    Text = Strings.ToolbarButtonTextCancel,
                    Order = ToolbarItemOrder.Primary,
                    Priority = 1
                };
                // The path resolves against BindingContext, which must already be set.
                toolbarItem.SetBinding(MenuItem.CommandProperty, new Binding("CancelAutopayCommand"));
                ToolbarItems.Add(toolbarItem);
            }
        }

        private void payAmountEntry_Unfocused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace((sender as Entry).Text))
            {
                _amountViewModel.SaveAutopayCommand.MaxPayAmount = "";
                // Entering a fixed pay amount also unlocks the limit amount.
                _amountViewModel.IsLimitAmountLock = false;
            }
        }
    }
}
