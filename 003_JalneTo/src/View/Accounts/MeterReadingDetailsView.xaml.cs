/*
 * Shows meter reading details for one billing account. The constructor loads the XAML layout and
 * binds it to a view model built from this page's navigation and the given account details, and
 * reports any failure in an error dialog.
 */
using JalneTo.ViewModel.Accounts;
using JalneTo.Utility;
using JalneTo.Resources;
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using JalneTo.Logic.Models.Accounts;

namespace JalneTo.View.Accounts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeterReadingDetailsView : ContentPage
    {
        public MeterReadingDetailsView(BillingDetailsModel p_accountDetails)
        {
            try
            {
                //Setting the context of the page so that it will fetch data and set accordingly
                InitializeComponent();
                BindingContext = new MeterReadingsDetailsViewModel(Navigation, p_accountDetails);
            }
            catch (Exception ex)
            {
                // A constructor cannot await, so the page finishes constructing without waiting
                // for this dialog to close.
                Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
