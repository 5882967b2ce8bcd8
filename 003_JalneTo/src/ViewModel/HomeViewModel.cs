/*
 * Coordinates the tabbed home screen by reacting to app-wide messages: logout, the AutoPay and
 * accounts redirects, and view history each reset or switch tabs on the HomeView passed in. Logout
 * and both redirects first clear the modal and navigation stacks of every tab, so the chosen tab
 * opens at its root page. The view model can also replace the main page with a login page, and it
 * checks the store version and forces an update when the app is out of date. Tab changes are
 * forwarded as messages keyed by tab title. Each instance registers its own subscriptions with
 * itself as the subscriber.
 */
using Rg.Plugins.Popup.Services;
using SessionRepository;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using JalneTo.Resources;
using JalneTo.Service;
using JalneTo.Utility;
using JalneTo.View;
using JalneTo.View.Authentication;
using JalneTo.View.UserPopups;
using JalneTo.ViewModel.Authentication;


namespace JalneTo.ViewModel
{
    public class HomeViewModel : BaseViewModel
    {
        #region Field
        private INavigation _navigation;
        private HomeView _homeView;
        /// <summary>
        /// Static so code elsewhere can read the page that requested the AutoPay redirect; each
        /// redirect overwrites it.
        /// </summary>
        public static Page NavigateToAutpPay;
        #endregion

        #region Command 
        public ICommand ShowModelLoginCommand { get; private set; }

        public ICommand TabPageChangedCommand { get; private set; }
        #endregion Command
        public HomeViewModel(INavigation navigation, HomeView homePage)
        {
            _navigation = navigation;
            _homeView = homePage;
            ShowModelLoginCommand = new Command(ShowModelLogin);
            TabPageChangedCommand = new Command<string>(TabPageChanged);
            MessagingCenter.Subscribe<string>(this, "Logout", async sender =>
            {
                // The loop casts every tab child to NavigationPage, so a child of any other page
                // type throws InvalidCastException here.
                foreach (NavigationPage page in homePage.Children)
                {
                    if (page.Navigation.ModalStack.Count > 0)
                    {
                        page.Navigation.PopModalAsync();
                    }
                    if (page.Navigation.NavigationStack.Count > 0)
                    {
                        page.Navigation.PopToRootAsync();
                    }
                }
                // Logout always lands on the first tab.
                homePage.CurrentPage = homePage.Children[0];

                // Session checks run only while the home view is the app's main page, so a logout
                // raised while login is already showing does not open another login page.
                if (_homeView == Application.Current.MainPage)
                {
                    var shared = new UserServiceRequestExecuter();
                   
                    var currentSession = UserSessionRepository.GetCurrentSession().Result;
                    if (currentSession == null || currentSession.AccessToken.Length > 0)
                        ShowModelLogin();
                    else if (currentSession.IsTokenExpired())
                    {
                        // A failed refresh sends the user to login, while a successful one leaves
                        // the home view in place.
                        bool isRenewed = await shared.RefreshTokenAsync(currentSession);
                        if (!isRenewed)
                        {
                            ShowModelLogin();
                        }
                    }
                }
            });
            MessagingCenter.Subscribe<ContentPage>(this, "AutoPayRedirect", (sender) =>
            {
                foreach (NavigationPage page in homePage.Children)
                {
                    if (page.Navigation.ModalStack.Count > 0)
                        page.Navigation.PopModalAsync();
                    if (page.Navigation.NavigationStack.Count > 0)
                        page.Navigation.PopToRootAsync();
                }
                // Stored before switching to the second tab and sending AutoChildRedirect, so a
                // receiver of that message can already read it.
                HomeViewModel.NavigateToAutpPay = sender;
                homePage.CurrentPage = homePage.Children[1];
                MessagingCenter.Send<ContentPage>(sender, "AutoChildRedirect");
            });
            MessagingCenter.Subscribe<string>(this, "AccountsRedirect", sender =>
            {
                foreach (NavigationPage page in homePage.Children)
                {
                    if (page.Navigation.ModalStack.Count > 0)
                        page.Navigation.PopModalAsync();
                    if (page.Navigation.NavigationStack.Count > 0)
                        page.Navigation.PopToRootAsync();
                }
                homePage.CurrentPage = homePage.Children[0];
            });
            MessagingCenter.Subscribe<string>(this, "ViewHistory", sender =>
            {
                // History is the third tab; the guard skips the switch when there are fewer than
                // three tabs, which avoids an out-of-range index.
                if (homePage.Children.Count > 2)
                {
                    homePage.CurrentPage = homePage.Children[2];
                }
            });
        }

        #region Private
        private async void ShowModelLogin()
        {
            // Replaces the whole main page rather than pushing a modal, which removes the tabbed
            // home from view; the home view is handed to the login page.
            NavigationPage login = new NavigationPage(new LoginView(_homeView));
            Application.Current.MainPage = login;
        }
        #endregion 
        #region Public 
        async public Task ForceToUpdate()
        {
            var isLatest = await VersionChecker.IsLatestVersion();
            if (!isLatest)
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    await PopupNavigation.PushAsync(new Update_PopupView(Strings.UpdatePopupTitle, Strings.MessageTextUpdateVersionAndroid));
                    // The handler is registered only after the popup push completes. It is keyed
                    // by the popup title string, and when that message arrives it opens the app's
                    // store page and then closes the app.
                    MessagingCenter.Subscribe<Update_PopupViewModel>(this, Strings.UpdatePopupTitle, (sender) =>
                    {
                        Plugin.LatestVersion.CrossLatestVersion.Current.OpenAppInStore();
                        DependencyService.Get<ICloseApplication>().closeApplication();
                    });
                }
                else//IOS
                {
                    // On any platform other than Android the alert has a single button, so once it
                    // is dismissed the store page opens and the app closes.
                    await Application.Current.MainPage.DisplayAlert("", Strings.MessageTextUpdateVersioniOS, Strings.DialogButtonTextUpdate);
                    await Xamarin.Essentials.Launcher.OpenAsync(new Uri("https://apps.apple.com/us/app/example-app/id0000000000"));
                    DependencyService.Get<ICloseApplication>().closeApplication();
                }
            }
        }

        private async void TabPageChanged(string title)
        {
            // Only the AutoPay and wallet titles send a CurrentPageChanged message; any other
            // title does nothing.
            if (title == Strings.TabPageAutoPaysTitle)
            {
                MessagingCenter.Send("CurrentPageChanged", "ViewAutopay");

            }
            else if (title == Strings.TabPageWalletTitle)
            {
                MessagingCenter.Send("CurrentPageChanged", "ViewWallet");
            }
        }
        #endregion    
    }

}
