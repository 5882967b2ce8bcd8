/*
 * Builds a page listing e-bill messages by wrapping the given list in a view model bound before
 * the XAML loads, and shows an error dialog if either step throws.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Utility;
using JalneTo.ViewModel.Accounts;

namespace JalneTo.View.Accounts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountMessageView : ContentPage
    {
        public AccountMessageView(List<EbillMessageModel> messages)
        {
            try
            {
                // Set before InitializeComponent, so the XAML's bindings find this view model when
                // the page is built.
                BindingContext = new AccountMessageViewModel(messages);
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Dialog.ShowErrorDialog(ex.Message, ex.StackTrace);
            }
        }
    }
}
