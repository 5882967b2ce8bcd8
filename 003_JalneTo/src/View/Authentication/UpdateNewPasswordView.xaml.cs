/*
 * Page that builds its view model from its own Navigation and a password, then stores it as the
 * binding context so the XAML bindings resolve against it.
 */
using JalneTo.ViewModel.Authentication;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateNewPasswordView
    {
        public UpdateNewPasswordView(string password)
        {
            InitializeComponent();
            ViewModel = new UpdateNewPasswordViewModel(Navigation, password);
        }

        public UpdateNewPasswordViewModel ViewModel
        {
            // Returns null if the binding context has been replaced with something other than an
            // UpdateNewPasswordViewModel.
            get => BindingContext as UpdateNewPasswordViewModel;
            set => BindingContext = value;
        }
    }
}
