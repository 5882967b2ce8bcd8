/*
 * Code-behind for the bank-account form, shared by the add and edit view models: it reads
 * BindingContext to decide which one is active, looks up the bank name from the routing number on
 * unfocus, and clears the dependent account fields in edit mode when the routing number is
 * re-entered. Tap gestures wait 600 ms before focusing their control, and each async handler
 * catches exceptions and shows a generic error dialog.
 */
using System;
using System.Threading.Tasks;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel.Wallet;
using Xamarin.Forms;

namespace JalneTo.View.Wallet
{
    public partial class AddBankingMethodView : ContentView
    {
        public AddBankingMethodView()
        {
            InitializeComponent();
        }

        private void txtRoutingNumber_Unfocused(object sender, FocusEventArgs e)
        {
            // Based on entered RTN, get the bank name to display on UI
            var add = BindingContext as AddPaymentMethodViewModel;
            // The add view model is tried first. The edit view model is only checked when the
            // context is not an AddPaymentMethodViewModel, and nothing runs if neither matches.
            if (add != null)
                add.GetBankNameCommand.Execute(((Entry)sender).Text);
            else
            {
                var edit = BindingContext as EditBankingMethodViewModel;
                edit?.GetBankNameCommand.Execute(((Entry)sender).Text);
            }
        }

        #region Select Picker Box On Tap

        private async void statelistGesture_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Task.Delay(600); // Using for double ripple effect
                // Focusing the picker opens its list, so the delay lets the tap animation finish
                // before the list covers it.
                stateList.Focus();
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Task.Delay(600); // Using for double ripple effect
                txtRoutingNumber.Focus();
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        #endregion

        private async void txtRoutingNumber_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // Queued on the main thread instead of run inline. Setting the cursor to 0 with a
                // selection length of the full text selects everything, so the next keystroke
                // replaces the old number. For example, "123" gives a selection of 3.
                Dispatcher.BeginInvokeOnMainThread(() =>
                {
                    txtRoutingNumber.CursorPosition = 0;
                    txtRoutingNumber.SelectionLength = txtRoutingNumber.Text != null
                        ? txtRoutingNumber.Text.Length
                        : 0;
                });
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async void txtRoutingNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var addPaymentBindingContext = BindingContext as AddPaymentMethodViewModel;
                // The reset applies only in edit mode. A plain add context skips it, and a context
                // of any other type passes this check but fails the cast below.
                if (addPaymentBindingContext == null || addPaymentBindingContext is EditBankingMethodViewModel)
                {
                    // A length of 1 means the user typed a first digit into an empty field or
                    // deleted down to one character, for example "5". Either way a new routing
                    // number is starting, so the account type returns to personal checking and the
                    // account and bank fields are cleared.
                    if (txtRoutingNumber.Text.Length == 1)
                    {
                        var editPaymentBindingContext = BindingContext as EditBankingMethodViewModel;
                        if (editPaymentBindingContext != null)
                        {
                            editPaymentBindingContext.IsPersonalAccount = true;
                            editPaymentBindingContext.IsCheckingAccount = true;
                            editPaymentBindingContext.PaymentMethodCommand.AccountNumber = string.Empty;
                            editPaymentBindingContext.PaymentMethodCommand.ConfirmAccountNumber = string.Empty;
                            editPaymentBindingContext.PaymentMethodCommand.BankName = string.Empty;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
