/*
 * Login page that builds its view model from this page's navigation and the given HomeView, runs
 * that view model's appearance command whenever the page shows, and shows an error dialog if that
 * throws.
 */
using JalneTo.Utility;
using JalneTo.ViewModel.Authentication;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Resources;

namespace JalneTo.View.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView : ContentPage
    {
        public LoginView(HomeView homeView)
        {
            InitializeComponent();
            // Sets an empty back-button title on pages pushed above this one.
            NavigationPage.SetBackButtonTitle(this, "");
            BindingContext = new LoginViewModel(Navigation,homeView);
        }
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                (this.BindingContext as LoginViewModel).OnPageAppearedCommand.Execute(null);
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so it does not leave this page.
            return true;
        }
    }
}
