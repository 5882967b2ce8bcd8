/*
 * Backs a XAML resource dictionary, compiled at build time, whose entries load on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.JalneToStyles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalneToTabStyle : ResourceDictionary
    {
        public JalneToTabStyle()
        {
            InitializeComponent();
        }
    }
}
