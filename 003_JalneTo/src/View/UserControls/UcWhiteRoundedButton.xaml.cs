/*
 * Builds a XAML-compiled content view, then gives it its own view model as binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UcWhiteRoundedButton : ContentView
    {
        public UcWhiteRoundedButton()
        {
            InitializeComponent();
            // Each instance gets a new view model, which replaces any binding context inherited
            // from a parent element.
            this.BindingContext = new ViewModel.UserControls.UcWhiteRoundedButtonViewModel();
        }
    }
}
