/*
 * Code-behind for a page that adds an account for a given entity. It builds the view model from
 * the page's navigation and that entity, then reruns the view model's account-number existence
 * check when the number field loses focus or the bill type selection changes.
 */
using Microsoft.AppCenter.Crashes;
using System;
using System.ComponentModel;
using JalneTo.CustomControls;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Resources;
using JalneTo.ViewModel.Accounts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Utility;

namespace JalneTo.View.Accounts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAccountView : ContentPage
    {
        public AddAccountView(EntityModel entity)
        {
            InitializeComponent();
            // Both handlers below cast BindingContext to AddAccountViewModel, so it must remain
            // that type.
            BindingContext = new AddAccountViewModel(Navigation, entity);
        }

        private async void txtAccountNumber_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                (BindingContext as AddAccountViewModel).CheckAccountNumberExistsCommand.Execute(null);
            }
            catch (Exception exign)
            {
                // An async void handler has no caller to receive exceptions, so errors are caught
                // here and shown in a dialog with the stack trace.
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, exign.StackTrace);
            }
        }

        private void radioBillTypes_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // PropertyChanged fires for every property of the control, and only a SelectedItem
            // change reruns the check.
            if (e.PropertyName == "SelectedItem")
            {
                (BindingContext as AddAccountViewModel).CheckAccountNumberExistsCommand.Execute(null);
            }
        }
    }
}
