/*
 * Page shown after adding an account; it builds its compiled XAML, then binds a view model that
 * gets the page's Navigation and the passed success model.
 */
using JalneTo.Logic.Models.Accounts;
using JalneTo.View.Accounts;
using JalneTo.ViewModel.Accounts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.Accounts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAccountSuccessView : ContentPage
    {
        public AddAccountSuccessView(AddAccountSuccessModel addAccountSuccessMode)
        {
            InitializeComponent();
            // Set after InitializeComponent so the bindings that the XAML declares resolve against
            // this view model.
            BindingContext = new AddAccountSuccessViewModel(Navigation, addAccountSuccessMode);
        }
    }
}
