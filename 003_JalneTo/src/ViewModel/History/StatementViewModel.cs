/*
 * Loads the signed-in user's statement list from a HistoryRepository and keeps a second list,
 * filtered by SearchText, for display, along with busy and empty flags for the page. Loading
 * starts from the page-appeared or filter command. Both commands stop early when there is no
 * session or a modal page is open, then run GetStatementDetails, which wraps GetStatement with the
 * busy indicator and the empty check. Every assignment to StatementList recomputes
 * SearchedStatementList, so the filter stays applied across reloads. Tapping a statement with a
 * nonzero EbillId pushes an account details page.
 */
using SessionRepository;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Logic.Models.History;
using JalneTo.Logic.Repository;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View;
using JalneTo.View.Accounts;

namespace JalneTo.ViewModel.History
{
    public class StatementViewModel : BaseViewModel
    {
        private INavigation _navigation = null;

        /// <summary>
        /// Starts true so the busy indicator shows before the first load completes; the constructor
        /// sets it again.
        /// </summary>
        private bool _isBusy = true;

        private bool _isEmpty = false;

        /// <summary>
        /// Passed to ReloadStatement on every load; the initial 0 is sent unchanged unless the view
        /// binds a different value.
        /// </summary>
        private int _monthsBack = 0;

        private string _searchText = string.Empty;

        private readonly HistoryRepository _historyRepository = null;

        private ReadOnlyObservableCollection<StatementModel> _statementList = null;

        private ReadOnlyObservableCollection<StatementModel> _searchedStatementList = null;

        public StatementViewModel(INavigation navigation)
        {
            _navigation = navigation;

            _historyRepository = new HistoryRepository();

            IsBusy = true;

            OnPageAppearedCommand = new Command(async (obj) => await OnPageAppeared());

            GetStatementDetailsByFilterCommand = new Command(async (obj) => await GetStatementDetailsByFilter());

            ViewSummaryCommand = new Command(async (obj) => await ViewSummary(obj));

            OnSearchTextChangedCommand = new Command(async (obj) => await OnSearchTextChanged(obj));
        }

        #region ICommand
        public ICommand OnPageAppearedCommand { get; private set; }

        public ICommand OnSearchTextChangedCommand { get; private set; }
        #endregion

        #region Bindable Object
        public ICommand GetStatementDetailsByFilterCommand { get; private set; }

        public ICommand ViewSummaryCommand { get; private set; }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value, nameof(IsBusy)); }
        }

        public bool IsEmpty
        {
            get { return _isEmpty; }
            set { SetValue(ref _isEmpty, value, nameof(IsEmpty)); }
        }

        public int MonthsBack
        {
            get { return _monthsBack; }
            set { SetValue(ref _monthsBack, value, nameof(MonthsBack)); }
        }

        public string SearchText
        {
            get { return _searchText; }
            set { SetValue(ref _searchText, value, nameof(SearchText)); }
        }

        /// <summary>
        /// Returns StatementList itself, unfiltered, for a blank query or a null list. Otherwise it
        /// returns a new read-only snapshot of the items whose Entity.Name contains the query,
        /// comparing both sides after lowercasing. For example, query "GAS" keeps an item named
        /// "City Gas". A filtered result is a separate collection, so items added to StatementList
        /// later do not appear in it until it is rebuilt.
        /// </summary>
        private ReadOnlyObservableCollection<StatementModel> GetSearchedCollection(string query)
        {
            if (string.IsNullOrWhiteSpace(query) || StatementList == null)
            {
                return StatementList;
            }

            ObservableCollection<StatementModel> isAValidBiller = new ObservableCollection<StatementModel>();
            foreach (var searchedItem in StatementList)
            {
                if (searchedItem.Entity.Name.ToLower().Contains(query.ToLower()))
                {
                    isAValidBiller.Add(searchedItem);
                }
            }


            return new ReadOnlyObservableCollection<StatementModel>(isAValidBiller);
        }

        /// <summary>
        /// Gets or sets statement detail
        /// </summary>
        public ReadOnlyObservableCollection<StatementModel> StatementList
        {
            // Setting this to null also sets SearchedStatementList to null, because the search
            // helper returns a null list as is.
            get { return _statementList; }
            set
            {
                SetValue(ref _statementList, value, nameof(StatementList));

                // assigning the search collection
                SearchedStatementList = GetSearchedCollection(SearchText);
            }
        }


        public ReadOnlyObservableCollection<StatementModel> SearchedStatementList
        {
            get { return _searchedStatementList; }
            set { SetValue(ref _searchedStatementList, value, nameof(SearchedStatementList)); }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// On search text changed
        /// </summary>
        /// <param name="text"></param>
        private async Task OnSearchTextChanged(object text)
        {
            // The command argument is ignored and the filter reads SearchText, so the binding must
            // have updated SearchText before the command runs.
            try
            {
                SearchedStatementList = GetSearchedCollection(SearchText);
            }
            catch (Exception ex)
            {
                HideAPIIndicator();

                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// On page appeared
        /// </summary>
        private async Task OnPageAppeared()
        {
            try
            {
                var session = UserSessionRepository.GetCurrentSession();
                if (session == null ||
                    (_navigation.ModalStack != null && _navigation.ModalStack.Count > 0))
                {
                    return;
                }

                // A load that is already running in the repository is not started a second time
                // when the page reappears.
                if (!_historyRepository.IsLoading)
                {
                    await GetStatementDetails();
                }
            }
            catch (Exception ex)
            {
                // The failure may come after the indicator was shown, so the indicator is cleared
                // before the dialog.
                HideAPIIndicator();

                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Get statement details
        /// </summary>
        private async Task GetStatementDetails()
        {
            // Cleared first so the empty state is hidden while loading. It is recomputed from
            // StatementList once the load returns, and a null list counts as empty.
            IsEmpty = false;

            ShowAPIIndicator();

            string errorMessage = await GetStatement();

            HideAPIIndicator();

            IsEmpty = StatementList == null || StatementList.Count <= 0;

            // The message returned by ReloadStatement is shown only when it is non-empty, and only
            // after the indicator has been hidden.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                await Dialog.ShowInformationDialog(errorMessage);
            }
        }

        /// <summary>
        /// Get statement detail details
        /// </summary>
        private async Task GetStatementDetailsByFilter()
        {
            try
            {
                var session = UserSessionRepository.GetCurrentSession();
                if (session == null ||
                    (_navigation.ModalStack != null && _navigation.ModalStack.Count > 0))
                {
                    return;
                }

                // Unlike the page-appeared path, this load does not check the repository's
                // IsLoading flag.
                await GetStatementDetails();
            }
            catch (Exception ex)
            {
                HideAPIIndicator();

                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        /// <summary>
        /// Get statement
        /// </summary>
        private async Task<string> GetStatement()
        {
            // Clearing first also clears the searched list, so the page shows nothing while the
            // reload runs. The collection read from the repository before the reload is the one
            // assigned afterwards. The reload's message is handed back to GetStatementDetails.
            StatementList = null;

            //load Only the data we have in the repository
            var statementList = _historyRepository.GetStatement();

            //Reload the data based on the number of months back
            string errorMessage = await _historyRepository.ReloadStatement(MonthsBack);

            StatementList = statementList;

            return errorMessage;
        }

        /// <summary>
        /// View summary
        /// </summary>
        /// <param name="selectedItem"></param>
        private async Task ViewSummary(object selectedItem)
        {
            try
            {
                // Only a StatementModel is acted on; any other selection, or null, does nothing.
                if (selectedItem != null &&
                    selectedItem is StatementModel)
                {
                    StatementModel statementDetails = (StatementModel)selectedItem;

                    long ebillId = statementDetails.EbillId;

                    // A zero EbillId pushes no page.
                    if (ebillId != 0)
                    {
                        await _navigation.PushAsync(new AccountDetailsView(ebillId, 0L, null));
                    }
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
        #endregion

        #region Private methods       

        /// <summary>
        /// Show API indicator
        /// </summary>
        private void ShowAPIIndicator()
        {
            // IsBusy is driven only through this pair of helpers, which the load path and the
            // catch blocks call.
            IsBusy = true;
        }

        /// <summary>
        /// Hide API indicator
        /// </summary>
        private void HideAPIIndicator()
        {
            IsBusy = false;
        }
        #endregion
    }
}
