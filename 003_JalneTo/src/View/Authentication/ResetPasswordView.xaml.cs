/*
 * Builds the password-reset page from compiled XAML and binds it to a view model holding this
 * page's navigation and the one-time-password command.
 */
using JalneTo.Logic.Commands.Authentication;
using JalneTo.ViewModel.Authentication;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPasswordView : ContentPage
    {
        public ResetPasswordView(SendOneTimePasswordCommand command)
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so the XAML-created controls exist when their
            // bindings resolve against this view model.
            BindingContext = new ResetPasswordViewModel(Navigation, command);
        }
    }
}
