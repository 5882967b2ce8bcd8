using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.JalneToStyles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalneToTabStyle : ResourceDictionary
    {
        public JalneToTabStyle()
        {
            // Loads the resources declared in the paired, build-compiled XAML.
            InitializeComponent();
        }
    }
}
