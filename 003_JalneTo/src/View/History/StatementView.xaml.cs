/*
 * Code-behind for the statement history page, which forwards user input to commands on a
 * StatementViewModel that also serves as the page's BindingContext. The constructor builds the
 * view model from the page's Navigation, sets the filter to one month back and highlights the
 * matching filter label. Filter taps, search text and list taps each go to a view-model command.
 * The async void handlers catch exceptions and show them in an error dialog with the stack trace.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Utility;
using JalneTo.MarkupExtensions;
using JalneTo.ViewModel.History;
using JalneTo.CustomControls;

namespace JalneTo.View.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatementView : ContentPage
    {
        public StatementView()
        {
            InitializeComponent();

            ViewModel = new StatementViewModel(this.Navigation);
            ViewModel.MonthsBack = 1;
            // MonthsBack is 1 at this point, so the filter label whose Value is 1 is marked as
            // selected.
            BindSelectedDate(ViewModel.MonthsBack);
        }

        public StatementViewModel ViewModel
        {
            // Yields null when BindingContext holds anything other than a StatementViewModel.
            get => BindingContext as StatementViewModel;
            set => BindingContext = value;
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                ViewModel.OnPageAppearedCommand.Execute(null);
            }
            catch (Exception ex)
            {
                await Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private void HistoryFilter_Tapped(object sender, CustomControls.CurvedLabel label)
        {
            // The tapped label's Value becomes MonthsBack before the filter command is executed.
            ViewModel.MonthsBack = label.Value;
            ViewModel.GetStatementDetailsByFilterCommand.Execute(null);
        }

        /// <summary>
        /// Bind the history filter selected month.
        /// </summary>
        /// <param name="historyFilter">The history filter</param>
        private void BindSelectedDate(int historyFilter)
        {
            if (historyFilter > 0)
            {
                StackLayout stackLayout = (StackLayout)historyMonthFilter.Content;
                if (stackLayout != null)
                {
                    if (stackLayout.Children != null && stackLayout.Children.Count > 0)
                    {
                        // Every child is cast to CurvedLabel, and when no Value matches, null is
                        // passed to NotifyDateSelected.
                        CurvedLabel selectedLabel = (CurvedLabel)stackLayout.Children.FirstOrDefault(objLabel => ((CurvedLabel)objLabel).Value == historyFilter);
                        historyMonthFilter.NotifyDateSelected(selectedLabel);
                    }
                }
            }
        }

        private async void searchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The new text value is passed as the command parameter.
                ViewModel.OnSearchTextChangedCommand.Execute(e.NewTextValue);
            }
            catch (Exception ex)
            {
                await Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async void statementList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Taps with a null item are ignored, so neither deselection nor the summary
                // command happens for them.
                if (e.Item != null)
                {
                    //Deselect the statement item list.
                    ((ListView)sender).SelectedItem = null;
                    ViewModel.ViewSummaryCommand.Execute(e.Item);
                }
            }
            catch (Exception ex)
            {
                await Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
