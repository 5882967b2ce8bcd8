/*
 * Compiled-XAML StackLayout that builds its child views, then binds them to its own new view
 * model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.View.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UcRoundedButton : StackLayout
    {

        public UcRoundedButton()
        {
            InitializeComponent();
            // Each instance gets its own view model, which replaces any binding context inherited
            // from a parent.
            BindingContext = new UcRoundedButtonViewModel();
        }
    }
}
