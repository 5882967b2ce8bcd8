/*
 * Builds a compiled-XAML page and binds it to a view model created from this page's Navigation and
 * the supplied email string.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.ViewModel.Profile;

namespace JalneTo.View.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateEmailSuccessView : ContentPage
    {

        public UpdateEmailSuccessView(string changeEmail)
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so the XAML's bindings resolve against this view
            // model.
            BindingContext = new UpdateEmailSuccessViewModel(Navigation, changeEmail);
        }
    }
}
