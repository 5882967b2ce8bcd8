using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.Wallet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalletView : ContentPage
    {
    }
}
