/*
 * Code-behind for a Xamarin.Forms page that creates its own SearchBillersViewModel from the page's
 * Navigation and the isAdd flag, narrows the search bar on iOS, and passes tapped list items to
 * the view model's ViewBillerInfoCommand, showing an error dialog if that throws.
 */
using System;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel.Accounts;
using Xamarin.Forms;

namespace JalneTo.View.Accounts
{
    public partial class SearchBillersView : ContentPage
    {
        public SearchBillersView(bool isAdd)
        {
            InitializeComponent();
            BindingContext = new SearchBillersViewModel(Navigation, isAdd);
            if (Device.RuntimePlatform == Device.iOS)
                searchBar.WidthRequest = 50;
        }

        private async void BillerListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A null item returns early; otherwise the row's selection is cleared before the
                // command runs, so the tapped row does not stay highlighted.
                if (e.Item == null)
                    return;
                ((ListView)sender).SelectedItem = null;
                (BindingContext as SearchBillersViewModel).ViewBillerInfoCommand.Execute(e.Item);
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
