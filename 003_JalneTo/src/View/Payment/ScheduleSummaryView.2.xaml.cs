using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduleSummaryView : ContentPage
    {
        
    }
}
