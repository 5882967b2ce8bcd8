/*
 * Code-behind for the sign-up page. The constructor builds the XAML, blanks the back-button title
 * and binds a SignUpViewModel that gets this page's Navigation. The handlers then work on that
 * view model: back presses are blocked while it is busy, and the account-type picker sets
 * IsBusiness. Exceptions inside the handlers are shown through Dialog instead of being passed on.
 */
using System;
using System.Diagnostics;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel.Authentication;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpView : ContentPage
    {
        public SignUpView()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");

            BindingContext = new SignUpViewModel(Navigation);
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Returning true consumes the back press, so the page stays open while the view
                // model is busy; in every other case the default handling below runs.
                if (BindingContext is SignUpViewModel &&
                    (BindingContext as SignUpViewModel).IsBusy)
                    return true;
            }
            catch (Exception ex) { Dialog.ShowErrorDialog(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace); }
            return base.OnBackButtonPressed();
        }

        private void Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var picker = (Picker)sender;
                var model = BindingContext as SignUpViewModel;
                if (model != null)
                {
                    // Index 1 means a business account; any other index, including -1 when nothing
                    // is selected, makes IsBusiness false.
                    model.IsBusiness = picker.SelectedIndex == 1;
                    // Keeps the typed business name only for business accounts, so switching from
                    // index 1 to 0 empties it.
                    model.CreateAccountCommand.BusinessName = model.IsBusiness ? model.CreateAccountCommand.BusinessName : string.Empty;
                }
            }
            catch (Exception ex) { Dialog.ShowErrorDialog(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace); }
        }

        private void typeGesture_Tapped(object sender, EventArgs e)
        {
            // Tapping the type area opens the picker.
            pickerType.Focus();
        }
    }
}
