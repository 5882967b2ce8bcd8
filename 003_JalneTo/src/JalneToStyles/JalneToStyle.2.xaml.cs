using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.JalneToStyles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalneToStyle : ResourceDictionary
    {
        public JalneToStyle()
        {
            // Loads the markup's style entries; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
