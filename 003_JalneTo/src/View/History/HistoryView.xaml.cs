/*
 * Code-behind for a history page that makes its own HistoryViewModel, sets it as the
 * BindingContext and forwards user events to the view model's commands. It starts with a one-month
 * filter and highlights the matching filter label. Appearing, filter taps, search typing and row
 * taps each run one command. Errors from appearing, search and row taps are shown in an error
 * dialog with the stack trace.
 */
using System;
using Xamarin.Forms;
using JalneTo.CustomControls;
using JalneTo.ViewModel.History;
using Xamarin.Forms.Xaml;
using System.Linq;
using JalneTo.Utility;
using JalneTo.Convertors;


namespace JalneTo.View.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryView : ContentPage
    {
        public HistoryView()
        {
            InitializeComponent();

            // Setting ViewModel assigns the BindingContext, so XAML bindings resolve against this
            // instance.
            ViewModel = new HistoryViewModel(Navigation);
            ViewModel.MonthsBack = 1;
            // Runs after InitializeComponent because it reads the filter control's children.
            BindSelectedDate(ViewModel.MonthsBack);
        }

        public HistoryViewModel ViewModel
        {
            // Yields null if the BindingContext is not a HistoryViewModel, and every handler would
            // then throw.
            get => BindingContext as HistoryViewModel;
            set => BindingContext = value;
        }

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                ViewModel.OnPageAppearedCommand.Execute(null);
            }
            catch(Exception ex)
            {
                await Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        void HistoryFilter_Tapped(object sender, CurvedLabel label)
        {
            // MonthsBack must be set before the command runs: tapping a label whose Value is 3
            // sets MonthsBack to 3, then reloads.
            ViewModel.MonthsBack = label.Value;
            ViewModel.GetHistoryDetailsByFilterCommand.Execute(null);
        }

        void BindSelectedDate(int historyFilter)
        {
            // Zero or negative values skip highlighting.
            if (historyFilter > 0)
            {
                StackLayout historyFilters = (StackLayout)historyMonthFilter.Content;
                if (historyFilters != null && historyFilters.Children != null && historyFilters.Children.Count > 0)
                {
                    // Each child must be a CurvedLabel for the cast; filter is null when no
                    // label's Value matches.
                    CurvedLabel filter = (CurvedLabel)historyFilters.Children.FirstOrDefault(objLabel => ((CurvedLabel)objLabel).Value == historyFilter);
                    historyMonthFilter.NotifyDateSelected(filter);
                }
            }
        }

        async void searchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ViewModel.OnSearchTextChangedCommand.Execute(e.NewTextValue);
            }
            catch(Exception ex)
            {
                await Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        async void historyList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Ignores null items; the selection is then cleared so the same row can be tapped
                // again.
                if (e.Item == null)
                    return;

                ((ListView)sender).SelectedItem = null;
                ViewModel.ViewSummaryCommand.Execute(e.Item);
            }
            catch(Exception ex)
            {
                await Utility.Dialog.ShowErrorDialogAsync(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
