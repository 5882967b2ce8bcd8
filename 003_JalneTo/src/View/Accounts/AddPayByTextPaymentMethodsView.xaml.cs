using JalneTo.Logic.Models.Accounts;
using JalneTo.ViewModel.Accounts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.Accounts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPayByTextPaymentMethodsView : ContentPage
    {
        public AddPayByTextPaymentMethodsView(UserAccountsModel userAccount)
        {
            BindingContext = new AddPayByTextPaymentMethodsViewModel(Navigation, userAccount);
            InitializeComponent();
        }
    }
}
