using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.AutoPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduledSucessView : ContentPage
    {
        /// <summary>
        /// Confirmation page after scheduling; all content comes from its XAML.
        /// </summary>
        public ScheduledSucessView()
        {
            InitializeComponent();
        }
    }
}
