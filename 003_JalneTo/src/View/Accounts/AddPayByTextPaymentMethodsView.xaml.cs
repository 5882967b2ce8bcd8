/*
 * Code-behind page that gives the passed user account to its view model and runs that view model's
 * page-appeared command each time the page shows, turning any exception into an error dialog.
 */
using System;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Resources;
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
            // The view model is set before InitializeComponent, so bindings created from the XAML
            // already find it.
            BindingContext = new AddPayByTextPaymentMethodsViewModel(Navigation, userAccount);
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                (BindingContext as AddPayByTextPaymentMethodsViewModel).OnPageAppearedCommand.Execute(null);
            }
            catch (Exception ex)
            {
                // Errors from the command are shown as a dialog instead of escaping this async
                // void override.
                await Utility.Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
