using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.Wallet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalletView : ContentPage
    {
        /// <summary>
        /// Code-behind for the wallet page; layout and bindings come from the XAML file.
        /// </summary>
        public WalletView()
        {
            // Must run first; named XAML elements are null until this loads them.
            InitializeComponent();
        }
    }
}
