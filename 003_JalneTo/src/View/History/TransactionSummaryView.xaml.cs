/*
 * Shows a summary page for one history record by binding a view model built from Navigation and
 * that record; on first appearance it runs the view model's page-appeared command and shows any
 * exception in an error dialog.
 */
using System;

using JalneTo.Logic.Models.History;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel.History;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionSummaryView : ContentPage
    {
        /// <summary>
        /// Set on first appearance so returning to this page does not rerun the command.
        /// </summary>
        bool _called = false;
        public TransactionSummaryView(HistoryModel historyModel)
        {
            InitializeComponent();
            ViewModel = new TransactionSummaryViewModel(Navigation, historyModel);
            _called = false;
        }

        public TransactionSummaryViewModel ViewModel
        {
            // Null if the binding context holds another type.
            get { return BindingContext as TransactionSummaryViewModel; }
            set { BindingContext = value; }
        }

        protected override async void OnAppearing()
        {
            try
            {
                if (!_called)
                {
                    _called = true;
                    ViewModel.OnPageAppearedCommand.Execute(null);
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
