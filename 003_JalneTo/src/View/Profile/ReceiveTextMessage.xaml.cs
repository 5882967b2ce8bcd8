/*
 * Shows a page whose view model is built from the given mobile number, with that number selected
 * in full and the entry focused. Any exception in setup is shown in an error dialog.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Utility;
using JalneTo.ViewModel.Profile;
using Strings = JalneTo.Resources.Strings;

namespace JalneTo.View.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReceiveTextMessage : ContentPage
    {
        
        public ReceiveTextMessage()
        {
            InitializeComponent();
        }

        public ReceiveTextMessage(string mobileNumber)
        {
            try
            {                
                var viewModel = new ReceiveTextMessageViewModel(Navigation, mobileNumber, this);
                BindingContext = viewModel;

                // This must run before txtMobileNumber is touched, because it creates the named
                // controls.
                InitializeComponent();

                txtMobileNumber.CursorPosition = 0;
                // A null number gives a selection length of zero.
                txtMobileNumber.SelectionLength = mobileNumber?.Length ?? 0;

                txtMobileNumber.Focus();
            }
            catch (Exception e)
            {
                Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, e.StackTrace);
            }
            
        }
    }
}
