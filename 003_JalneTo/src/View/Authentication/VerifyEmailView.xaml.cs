/*
 * Xamarin.Forms page that passes the given email and its own navigation to a VerifyEmailViewModel,
 * which becomes its binding context.
 */
using JalneTo.CustomControls;
using JalneTo.ViewModel.Authentication;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace JalneTo.View.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyEmailView : ContentPage
    {
        public VerifyEmailView(string email)
        {
            InitializeComponent();

            // An empty title leaves the back button of pages pushed above this one without text.
            NavigationPage.SetBackButtonTitle(this, "");

            this.BindingContext = new VerifyEmailViewModel(this.Navigation, email);
        }
    }
}
