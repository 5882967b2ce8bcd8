using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Messages;
using JalneTo.Service;
using JalneTo.ModelView;
using JalneTo.Model.DTO;
using JalneTo.Model;
using JalneTo.Repository;
using Microsoft.AppCenter.Analytics;
using JalneTo.Services;

namespace JalneTo.View.Wallet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalletView : ContentPage
    {
        public WalletView()
        {
        }
    }
}
