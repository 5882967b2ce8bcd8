/*
 * Lists billers from two sources through one loader: suggested billers, loaded at construction
 * when isAdd is false, and search results for non-blank text. LoadBillers takes the repository
 * reload as a delegate and then reads the repository's current list. Both paths therefore share
 * the busy flag, the empty-state flag and the error handling. Tapping a biller pushes the
 * add-account page for it.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Logic.Repository;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.View.Accounts;

namespace JalneTo.ViewModel.Accounts
{
    /// <summary>
    /// View model for the biller search. A user without accounts (not isAdd) first sees the
    /// billers suggested for them; a search replaces the list, and a tapped biller opens the
    /// add-account page.
    /// </summary>
    public class SearchBillersViewModel : BaseViewModel
    {
        private INavigation _navigation = null;
        private SearchBillersRepository _searchBillersRepository = null;
        /// <summary>
        /// Held as a read-only collection, so the page can observe the list but not add to or
        /// remove from it.
        /// </summary>
        private ReadOnlyObservableCollection<EntityModel> _billerLists = null;
        private bool _isBusy = false;
        private bool _isEmpty = false;

        public ICommand SearchCommand { get; private set; }
        public ICommand ViewBillerInfoCommand { get; private set; }

        public ReadOnlyObservableCollection<EntityModel> BillerLists
        {
            get { return _billerLists; }
            set { SetValue(ref _billerLists, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetValue(ref _isBusy, value); }
        }

        public bool IsEmpty
        {
            get { return _isEmpty; }
            set { SetValue(ref _isEmpty, value); }
        }

        public SearchBillersViewModel(INavigation navigation, bool isAdd)
        {
            _navigation = navigation;
            _searchBillersRepository = new SearchBillersRepository();
            // The parameter is cast with as, so a non-string argument becomes null and is dropped
            // by the blank check.
            SearchCommand = new Command(async (obj) => await SearchBillers(obj as string));
            ViewBillerInfoCommand = new Command(async (obj) => await ViewBillerInfo(obj));

            if (!isAdd)
            {
                // The method group fits the loader's delegate. The load starts without being
                // awaited, so construction returns at once, and LoadBillers catches its own
                // errors.
                LoadBillers(_searchBillersRepository.ReloadPotentialBillers);
            }
        }

        private async Task SearchBillers(string searchText)
        {
            if (string.IsNullOrWhiteSpace(searchText))
                return;

            // A blank query returns above without touching the current list, so earlier results
            // stay on screen.
            await LoadBillers(() => _searchBillersRepository.ReloadBillers(searchText));
        }

        private async Task LoadBillers(Func<Task<string>> reload)
        {
            try
            {
                IsBusy = true;
                // Cleared first, so the empty-state view is hidden while loading.
                IsEmpty = false;
                string errorMessage = await reload();
                // The list is read even when an error text came back, so the page shows whatever
                // the repository holds.
                BillerLists = _searchBillersRepository.GetBillers();
                IsBusy = false;

                // Set after IsBusy drops; an empty result that also carries an error shows both
                // the empty state and the message.
                IsEmpty = BillerLists.Count == 0;
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    await Dialog.ShowInformationDialog(errorMessage);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private async Task ViewBillerInfo(object selectedItem)
        {
            try
            {
                // Anything other than an EntityModel is ignored.
                if (selectedItem is EntityModel entity)
                {
                    await _navigation.PushAsync(new AddAccountView(entity));
                }
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
