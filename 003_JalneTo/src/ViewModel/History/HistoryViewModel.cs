using JalneTo.Logic.Models.History;
using JalneTo.Logic.Repository;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.History;
using Xamarin.Forms;
using SessionRepository;
using System.Collections.ObjectModel;
using System.Linq;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JalneTo.ViewModel.History
{
    /// <summary>
    /// View model for the payment history list, with a month-range filter and a client-side text
    /// search.
    /// </summary>
    public class HistoryViewModel : BaseViewModel
    {
        #region Variable

        /// <summary>
        /// variable for Navigation
        /// </summary>
        private INavigation _navigation = null;

        /// <summary>
        /// Variable Busy indicator
        /// </summary>
        private bool _isBusy = true;

        /// <summary>
        /// Variable for empty state message
        /// </summary>
        private bool _isEmpty = false;

        /// <summary>
        /// Number of months back for the history filter
        /// </summary>
        private int _monthsBack = 0;

        /// <summary>
        /// Search textbox query
        /// </summary>
        private string _searchText = string.Empty;

        /// <summary>
        /// history repository
        /// </summary>
        private readonly HistoryRepository _historyRepository = null;

        private ReadOnlyObservableCollection<HistoryModel> _historyList = null;
        private ReadOnlyObservableCollection<HistoryModel> _searchedHistoryList = null;
        #endregion

        /// <summary>
        /// history view model Constructor
        /// </summary>
        /// <param name="navigation">Navigate to respective page</param>
        public HistoryViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _historyRepository = new HistoryRepository();
            IsBusy = true;

            OnPageAppearedCommand = new Command(async obj => await OnPageAppeared());
            GetHistoryDetailsByFilterCommand = new Command(async obj => await GetHistoryDetailsByFilter());
            ViewSummaryCommand = new Command(async obj => await ViewSummary(obj));
            OnSearchTextChangedCommand = new Command(async obj => await OnSearchTextChanged(obj));
        }

        #region Properties

        public ICommand OnPageAppearedCommand { private set; get; }

        public ICommand OnSearchTextChangedCommand { private set; get; }

        /// <summary>
        /// Event Trigger when picked Item is changed
        /// </summary>
        public ICommand GetHistoryDetailsByFilterCommand { private set; get; }

        /// <summary>
        /// view summary button tap command
        /// </summary>
        public ICommand ViewSummaryCommand { private set; get; }

        /// <summary>
        /// Gets or sets a value indicating whether to show busy indicator
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }

            set
            {
                SetValue(ref _isBusy, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show empty view
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return _isEmpty;
            }

            set
            {
                SetValue(ref _isEmpty, value);
            }
        }

        /// <summary>
        /// Gets or sets the number type for history filter
        /// </summary>
        public int MonthsBack
        {
            get
            {
                return _monthsBack;
            }

            set
            {
                SetValue(ref _monthsBack, value);
            }
        }

        /// <summary>
        /// Gets or sets the history list
        /// </summary>
        public ReadOnlyObservableCollection<HistoryModel> HistoryList
        {
            get
            {
                return _historyList;
            }

            set
            {
                SetValue(ref _historyList, value);
                // Every new list re-applies the current search text, so the filtered list never
                // goes stale relative to the source list.
                SearchedHistoryList = GetSearchedCollection(SearchText);
            }
        }

        /// <summary>
        /// Gets or sets the searched history list
        /// </summary>
        public ReadOnlyObservableCollection<HistoryModel> SearchedHistoryList
        {
            get
            {
                return _searchedHistoryList;
            }

            set
            {
                SetValue(ref _searchedHistoryList, value);
            }
        }

        /// <summary>
        /// Search text
        /// </summary>
        public string SearchText
        {
            get
            {
                return _searchText;
            }

            set
            {
                SetValue(ref _searchText, value);
            }
        }
        #endregion

        /// <summary>
        /// Returns the unfiltered list itself for a blank query or a null list. Otherwise it builds
        /// a new filtered copy, which does not track later changes to the source.
        /// </summary>
        private ReadOnlyObservableCollection<HistoryModel> GetSearchedCollection(string query)
        {
            if (string.IsNullOrWhiteSpace(query) || HistoryList == null)
                return HistoryList;

            ObservableCollection<HistoryModel> filteredPeople = new ObservableCollection<HistoryModel>();
            // This is a case-insensitive substring match on name, description and pay method.
            // Amount and date are matched against their default ToString output. A null
            // EntityName, Description or PayMethod throws, and the caller's catch shows the error
            // dialog.
            foreach (HistoryModel p in HistoryList)
                if (   p.EntityName.ToLower().Contains(query.ToLower()) 
                    || p.Amount.ToString().Contains(query.ToLower())
                    || p.Description.ToLower().Contains(query.ToLower())
                    || p.PayMethod.ToLower().Contains(query.ToLower())
                    || p.TransactionDate.ToString().Contains(query.ToLower()))
                    filteredPeople.Add(p);
            return new ReadOnlyObservableCollection<HistoryModel>(filteredPeople);
        }

        private async Task OnSearchTextChanged(object text)
        {
            try
            {
                // Filters on the SearchText property; the command's parameter is ignored.
                SearchedHistoryList = GetSearchedCollection(SearchText);
            }
            catch (Exception exception)
            {
                HideAPIIndicator();

                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, exception.StackTrace);
            }
        }


        /// <summary>
        /// Callback function on page appeared
        /// </summary>
        private async Task OnPageAppeared()
        {
            try
            {
                var session = UserSessionRepository.GetCurrentSession();
                // Loads only with an active session and no modal page open, for example a login
                // modal on top.
                if (session != null
                    && (_navigation.ModalStack == null || _navigation.ModalStack.Count <= 0))
                {
                    // Skips the load while the repository is already loading, to avoid a second
                    // reload when the page reappears.
                    if (!_historyRepository.IsLoading)
                    {
                        await GetHistoryDetails();
                    }
                }
            }
            catch (Exception exception)
            {
                HideAPIIndicator();

                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, exception.StackTrace);
            }
        }

        /// <summary>
        /// Get and bind History details
        /// </summary>
        private async Task GetHistoryDetails()
        {
            IsEmpty = false;

            ShowAPIIndicator();

            string errorMessage = await GetHistory();

            HideAPIIndicator();

            // Evaluated after the load, so the empty state is never shown during loading.
            IsEmpty = HistoryList == null || HistoryList.Count <= 0 ? true : false;

            if (!string.IsNullOrEmpty(errorMessage))
            {
                await Dialog.ShowInformationDialog(errorMessage);
            }
        }

        /// <summary>
        /// Handles the event for getting history details based on filter
        /// </summary>
        private async Task GetHistoryDetailsByFilter()
        {
            try
            {
                var session = UserSessionRepository.GetCurrentSession();
                if (session != null
                    && (_navigation.ModalStack == null || _navigation.ModalStack.Count <= 0))
                {
                    // Unlike OnPageAppeared, this does not check IsLoading, so a change of filter
                    // always triggers a reload.
                    await GetHistoryDetails();
                }
            }
            catch (Exception exception)
            {
                HideAPIIndicator();

                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, exception.StackTrace);
            }
        }

        /// <summary>
        /// Gets the history list from database
        /// </summary>
        private async Task<string> GetHistory()
        {
            // Cleared first so a null list reaches the view while the reload runs.
            HistoryList = null;
            // The collection is taken before the reload and assigned after it. This relies on the
            // repository filling that same collection in place.
            ReadOnlyObservableCollection<HistoryModel> historyList = _historyRepository.GetHistory();
            string errorMessage = await _historyRepository.ReloadHistory(this.MonthsBack);
            // Reassigning HistoryList re-runs the search filter on the new data.
            HistoryList = historyList;
            return errorMessage;
        }

        /// <summary>
        /// Navigate to view summary page
        /// </summary>
        /// <param name="summary">Selected summary sending to view summary page</param>
        private async Task ViewSummary(object summary)
        {
            try
            {
                // The cast throws for a parameter that is not a HistoryModel, and the catch shows
                // the error dialog.
                var transactionSummary = new TransactionSummaryView((HistoryModel)summary);
                await _navigation.PushAsync(transactionSummary);
            }
            catch (Exception exception)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, exception.StackTrace);
            }
        }

        /// <summary>
        /// Show busy indicator
        /// </summary>
        private void ShowAPIIndicator()
        {
            IsBusy = true;
        }

        /// <summary>
        /// Hide busy indicator
        /// </summary>
        private void HideAPIIndicator()
        {
            IsBusy = false;
        }
    }
}
