/*
 * Code-behind for a Xamarin.Forms page that loads its XAML, then binds a new update-email view
 * model, given the page's navigation, as its binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateEmailView : ContentPage
    {
        public UpdateEmailView()
        {
            InitializeComponent();
            this.ViewModel = new JalneTo.ViewModel.Profile.UpdateEmailViewModel(Navigation);
        }

        public JalneTo.ViewModel.Profile.UpdateEmailViewModel ViewModel
        {
            // Yields null if the binding context holds another type.
            get { return this.BindingContext as JalneTo.ViewModel.Profile.UpdateEmailViewModel; }
            set { this.BindingContext = value; }
        }
    }
}
