/*
 * Code-behind for the card form. Once two or more characters are typed into the expiry month,
 * focus moves to the expiry year, and tapping the state box opens the state picker after a 600 ms
 * delay.
 */
using System;
using System.Threading.Tasks;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel.Wallet;
using Xamarin.Forms;

namespace JalneTo.View.Wallet
{
    public partial class AddCardMethodView : ContentView
    {
        public AddCardMethodView()
        {
            InitializeComponent();
        }

        private async void entryExpMonth_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The IsFocused check limits the jump to user typing. Text set while the month
                // entry is unfocused does not move focus. For example, "1" stays put, while "12"
                // moves to the year.
                if (e.NewTextValue.Length >= 2 && entryExpMonth.IsFocused)
                {
                    entryExpYear.Focus();
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        #region Select Picker Box On Tap

        private async void statelistGesture_Tapped(object sender, EventArgs e)
        {
            await Task.Delay(600); // Using for double ripple effect
            stateList.Focus();
        }

        #endregion
    }
}
