/*
 * Code-behind for a StackLayout link control that builds its children from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.ViewModel.UserControls;

namespace JalneTo.View.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UcLinkButton : StackLayout
    {        
        public UcLinkButton()
        {
            InitializeComponent();
            // Each instance gets its own view model; setting it explicitly replaces any context
            // inherited from the parent.
            this.BindingContext = new UcLinkButtonViewModel();
        }
    }
}
