/*
 * Builds the page from its XAML, then gives it a ChangePasswordViewModel that holds this page's
 * Navigation and is exposed as the BindingContext.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.ViewModel.Profile;

namespace JalneTo.View.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class ChangePasswordView : ContentPage
    {
        public ChangePasswordView()
        {
            InitializeComponent();
            ViewModel = new ChangePasswordViewModel(Navigation);
        }

        public ChangePasswordViewModel ViewModel
        {
            // Yields null if BindingContext holds any other type.
            get => BindingContext as ChangePasswordViewModel;
            set => BindingContext = value;
        }
    }
}
