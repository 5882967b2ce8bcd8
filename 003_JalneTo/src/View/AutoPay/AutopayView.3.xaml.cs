using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.Autopay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutopayView : ContentPage
    {
        public AutopayView()
        {
            InitializeComponent();
        }
        private void ReloadPage(string sender)
        {
            // Reruns the appearing logic so a notification reloads the list without navigating
            // away.
            OnAppearing();
        }
    }
}
