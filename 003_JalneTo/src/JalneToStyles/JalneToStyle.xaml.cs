/*
 * Backs a resource dictionary whose entries are defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.JalneToStyles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalneToStyle : ResourceDictionary
    {
        public JalneToStyle()
        {
            // Loads the XAML entries; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
