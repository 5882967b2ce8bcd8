/*
 * Returns to the accounts list by closing a SearchBillersView on top of the navigation stack, then
 * rerunning OnAppearing to refresh this page.
 */
using JalneTo.Service;
using Xamarin.Forms;
using AutoMapper;
using System.Linq;
using Xamarin.Essentials;

namespace JalneTo.View.Accounts
{
    public partial class AccountsView : ContentPage
    {
        private void OnViewAccounts(string sender)
        {
            // The last entry of NavigationStack is the page currently on screen.
            if (Navigation.NavigationStack.Last().GetType() == (typeof(SearchBillersView)))
            {
                Navigation.PopAsync();
            }
            OnAppearing();
        }
    }
}
