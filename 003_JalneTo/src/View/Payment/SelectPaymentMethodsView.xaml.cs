using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Commands.Payment;
using JalneTo.Utility;
using JalneTo.ViewModel.Payment;

namespace JalneTo.View.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectPaymentMethodsView : ContentPage
    {
        public SelectPaymentMethodsView(ConfirmCartCommand confirmCartCommand)
        {
            InitializeComponent();
            BindingContext = new SelectPaymentMethodsViewModel(Navigation, confirmCartCommand);
        }

        /// <summary>
        /// The view model reloads the methods only on the first appearance and after an add or
        /// edit page it opened.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                (BindingContext as SelectPaymentMethodsViewModel).OnPageAppearedCommand.Execute(null);
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
