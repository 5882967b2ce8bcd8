/*
 * Shows a scheduled payment response by binding the page to a view model that gets the response
 * and this page's navigation, and it handles the hardware back button by popping the page itself.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Models.Payment;
using JalneTo.ViewModel.Payment;

namespace JalneTo.View.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduleSummaryView : ContentPage
    {
        /// <summary>
        /// Initialize the schedule summary
        /// </summary>
        public ScheduleSummaryView(SchedulePaymentResponseModel schedulePaymentResponse)
        {
            InitializeComponent();
            // The view model gets Navigation so it can move between pages from commands.
            BindingContext = new ScheduleSummaryViewModel(Navigation,schedulePaymentResponse);
        }
        //Back to the pervious screen
        protected override bool OnBackButtonPressed()
        {
            Navigation.PopAsync();
            // Returning true marks the press as handled, so the platform's default back action
            // does not also run after the pop.
            return true;
        }
    }
}
