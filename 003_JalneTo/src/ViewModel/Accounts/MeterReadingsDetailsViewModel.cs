using Xamarin.Forms;
using JalneTo.Logic.Models.Accounts;

namespace JalneTo.ViewModel.Accounts
{
    /// <summary>
    /// View model for the meter readings page: the tab row and the meter list both draw from the
    /// bill's graph data.
    /// </summary>
    public class MeterReadingsDetailsViewModel : BaseViewModel
    {
        private INavigation _navigation = null;
        private string _screenTitle = null;
        private BillingDetailsModel _graphDetails = null;

        public string ScreenTitle
        {
            get { return _screenTitle; }
            set { SetValue(ref _screenTitle, value); }
        }

        public BillingDetailsModel GraphDetails
        {
            get { return _graphDetails; }
            set { SetValue(ref _graphDetails, value); }
        }

        public MeterReadingsDetailsViewModel(INavigation navigation, BillingDetailsModel billingDetails)
        {
            _navigation = navigation;
            _screenTitle = billingDetails?.Entity?.Name;
            _graphDetails = billingDetails;
        }
    }
}
