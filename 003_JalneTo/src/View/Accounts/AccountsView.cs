/*
 * Shows the account list page: the constructor sets the list's effect and cell template, gives the
 * page an AccountsViewModel built on its own Navigation, and subscribes to the "ViewAccounts"
 * message. Each appearance, and each such message, runs the view model's OnPageAppearedCommand,
 * and tapping a row runs AccountDetailsCommand with that account. Exceptions from these calls are
 * shown in an error dialog with the stack trace.
 */
using System;
using System.Linq;
using JalneTo.Resources;
using JalneTo.ViewModel.Accounts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.Accounts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountsView : ContentPage
    {
        public AccountsView()
        {
            InitializeComponent();
            // Attach the ListViewHighlightEffect
            accountList.Effects.Add(Effect.Resolve("JalneToEffects.ListViewHighlightEffect"));
            // The XAML cell binds another app's account fields; the account cell of AccountsView.AccountCell.cs is used.
            accountList.ItemTemplate = new DataTemplate(CreateAccountCell);
            BindingContext = new AccountsViewModel(Navigation);
            // On a "ViewAccounts" message, a SearchBillersView on top of the stack is popped
            // first, and then the appearing logic runs again directly.
            MessagingCenter.Subscribe<string>(this, "ViewAccounts", (sender) =>
            {
                if (Navigation.NavigationStack.Last().GetType() == typeof(SearchBillersView))
                {
                    Navigation.PopAsync();
                }
                OnAppearing();
            });
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                (this.BindingContext as AccountsViewModel).OnPageAppearedCommand.Execute(null);
            }
            catch (Exception ex)
            {
                await Utility.Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async void AccountsListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem removes the row highlight before the details command runs.
                if (e.Item != null)
                {
                    ((ListView)sender).SelectedItem = null;
                    (this.BindingContext as AccountsViewModel).AccountDetailsCommand.Execute(e.Item);
                }
            }
            catch (Exception ex)
            {
                await Utility.Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
