using System.Runtime.CompilerServices;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.Wallet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalletView : Xamarin.Forms.ContentPage
    {

    }
}
