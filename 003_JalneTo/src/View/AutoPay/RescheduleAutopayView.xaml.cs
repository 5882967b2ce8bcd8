/*
 * Xamarin.Forms page that builds its view model from this page's navigation and the supplied
 * reschedule command, then binds to it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.ViewModel.Autopay;

namespace JalneTo.View.Autopay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RescheduleAutopayView : ContentPage
    {
        public RescheduleAutopayView(RescheduleAutopayCommand rescheduleAutopayCommand)
        {
            InitializeComponent();
            // Passing this page's Navigation lets the view model push or pop pages on the stack
            // that holds this page.
            BindingContext = new RescheduleAutopayViewModel(Navigation, rescheduleAutopayCommand);
        }
    }
}
