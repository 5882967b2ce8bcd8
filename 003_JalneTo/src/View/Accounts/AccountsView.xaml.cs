namespace JalneTo.View.Accounts
{
    using SessionRepository.Model.Account;
    using SessionRepository.Model.Billing;

    using JalneTo.DialogService.Concrete;
    using JalneTo.MarkupExtensions;
    using JalneTo.ViewModel.Account;
    using JalneTo.Utility;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    

    /// <summary>
    /// Class AccountsView.
    /// Implements the <see cref="Xamarin.Forms.ContentPage" />
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentPage" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountsView : ContentPage
    {
        #region Fields and constants    
        /// <summary>
        /// Object holds comunication and response objects between this view and backend
        /// </summary>
        private readonly AccountsViewModel accountsViewModel;

        /// <summary>
        /// Object that shares between views
        /// </summary>
        private readonly SharedDataService mainFlowData;
        #endregion

        #region Constructors and destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountsView" /> class.
        /// </summary>
        public AccountsView()
        {
            this.InitializeComponent();
            this.mainFlowData = SharedDataService.InstanceOf;
            this.accountsViewModel = new AccountsViewModel();
            this.BindingContext = this.accountsViewModel;
        }
        #endregion

        #region Event Handling

        /// <summary>
        /// Called when [appearing].
        /// </summary>
        protected override async void OnAppearing()
        {
            // The account list is reloaded first and the e-bill confirmation state second, every
            // time the page appears, including on return from a detail page.
            await this.accountsViewModel.RefreshCommand();

            await this.accountsViewModel.RefreshEBillMainConfirmationPageCommand();

            // The base handler runs only after both awaited refreshes finish.
            base.OnAppearing();
        }

        /// <summary>
        /// User account list view cell click event command implemented.
        /// Function then is called;
        /// The selected items information is being saved.
        /// Navigates AccountDetailsMainView interface.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ItemTappedEventArgs" /> instance containing the event data.</param>
        private async void AccountsListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // A direct cast rather than "as": a non-UserAccount item throws here instead of being
            // skipped by the null check.
            UserAccount selectedAccount = (UserAccount)e.Item;
            if (selectedAccount is not null)
            {
                ((ListView)sender).SelectedItem = null;

                MarkupColor colorFromModel = new ()
                {
                    Color = "#ECEFF1"
                };

                string shortenDescription = this.accountsViewModel.GetLimitedDescription(selectedAccount.Title);

                // The shared records are written before navigating so the e-billing or detail page
                // can read the shortened title, the account and the header color under these keys.
                this.mainFlowData.AddOrUpdateRecord("GrandShortenDescription", shortenDescription);
                this.mainFlowData.AddOrUpdateRecord("GrandAccountDetails", selectedAccount);
                this.mainFlowData.AddOrUpdateRecord("GrandColor", colorFromModel);

                // Accounts with an active e-bill open the e-billing page, the rest open the detail
                // pages; this matches the "E" marker in the row.
                if (selectedAccount.IsEBillActive)
                {
                    await this.accountsViewModel.NavigateToEBillingInterface();
                }
                else
                {
                    await this.accountsViewModel.NavigateToAccountDetailsMainPageInterfaceCommand();
                }
            }
        }
        #endregion
    }
}
