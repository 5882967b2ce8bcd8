using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Android;
using JalneTo.Droid;
using JalneTo.View;
using JalneTo.View.Authentication;
using JalneTo.ViewModel.Authentication;
using JalneTo.Stubs.ApiServer;
using Rg.Plugins.Popup.Services;
using SessionRepository;
using Xamarin.Forms;
using Xunit;

namespace JalneTo.Tests
{
    /// <summary>
    /// The API server on this process's loopback address and the app started on the phone
    /// stand-in as the launcher starts it.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        public const string Email = "ann@example.com";
        public const string Password = "Secret123";

        public MobileApi Api { get; }

        public Phone(string serverVersion = null)
        {
            UserSessionRepository.ClearSession();
            if (PopupNavigation.PopupStack.Count > 0)
                PopupNavigation.PopAllAsync().Wait();
            TestPhone.AlertAnswers.Clear();
            TestPhone.ActionSheetAnswers.Clear();
            TestPhone.PromptAnswers.Clear();
            Api = MobileApi.Start($"http://127.0.0.1:{Loopback.Port}");
            if (serverVersion != null)
                Api.State.CurrentAppVersion = serverVersion;
            TestPhone.Launch(new MainActivity());
        }

        /// <summary>
        /// A customer who signed up and verified the e-mail earlier logs in on the login page.
        /// </summary>
        public async Task<HomeView> SignIn(string email = Email, string password = Password)
        {
            lock (Api.State)
            {
                if (Api.State.FindUser(email) == null)
                    Api.State.Users.Add(new JalneTo.Stubs.ApiServer.User { Id = Api.State.NextId(), Email = email, Password = password, Verified = true, TermsAccepted = true, FirstName = "Ann", LastName = "Lee", Address = "12 Elm Street", City = "Springfield", State = "IL", ZipCode = "62701" });
            }
            var login = (LoginViewModel)(await WaitFor<LoginView>()).BindingContext;
            login.LoginCommand.Email = email;
            login.LoginCommand.Password = password;
            login.LoginButtonCommand.Execute(null);
            await Until(() => Application.Current.MainPage is HomeView);
            return (HomeView)Application.Current.MainPage;
        }

        /// <summary>
        /// Waits until the condition holds, as the user waits for the screen.
        /// </summary>
        public static async Task Until(Func<bool> condition, int seconds = 10)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed > TimeSpan.FromSeconds(seconds))
                    throw new Xunit.Sdk.XunitException($"Still waiting; {Shown?.GetType().Name} is shown.");
                await Task.Delay(50);
            }
        }

        /// <summary>
        /// The page in front: the top popup, else the top modal page, else the current page of
        /// the main page's tabs and navigation.
        /// </summary>
        public static Page Shown
        {
            get
            {
                Page page = PopupNavigation.PopupStack.LastOrDefault();
                if (page != null)
                    return page;
                page = Application.Current.MainPage;
                if (page.Navigation.ModalStack.Count > 0)
                    page = page.Navigation.ModalStack.Last();
                while (page is TabbedPage || page is NavigationPage)
                    page = page is NavigationPage navigation ? navigation.CurrentPage : ((TabbedPage)page).CurrentPage;
                return page;
            }
        }

        /// <summary>
        /// Waits until the page in front is a T, as the user waits for the screen.
        /// </summary>
        public static async Task<T> WaitFor<T>(int seconds = 10) where T : Page
        {
            await Until(() => Shown is T, seconds);
            return (T)Shown;
        }

        /// <summary>
        /// The element and every element below it.
        /// </summary>
        public static IEnumerable<Element> Descendants(Element element) => element.LogicalChildren.SelectMany(Descendants).Prepend(element);

        public void Dispose()
        {
            Api.Dispose();
            if (PopupNavigation.PopupStack.Count > 0)
                PopupNavigation.PopAllAsync().Wait();
        }
    }
}
