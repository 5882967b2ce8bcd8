/*
 * Xamarin.Forms page whose bindings resolve against a ForgotPasswordViewModel built from the given
 * email and this page's Navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordView : ContentPage
    {
        public ForgotPasswordView(string email)
        {
            InitializeComponent();

            // The view model gets this page's own navigation stack and the caller's email.
            BindingContext = new ViewModel.Authentication.ForgotPasswordViewModel(Navigation,email);
        }
    }
}
