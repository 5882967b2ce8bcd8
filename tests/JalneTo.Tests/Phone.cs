using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Android;
using JalneTo.Droid;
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
        public MobileApi Api { get; }

        public Phone(string serverVersion = null)
        {
            UserSessionRepository.ClearSession();
            Api = MobileApi.Start($"http://127.0.0.1:{Loopback.Port}");
            if (serverVersion != null)
                Api.State.CurrentAppVersion = serverVersion;
            TestPhone.Launch(new MainActivity());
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
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < TimeSpan.FromSeconds(seconds))
            {
                if (Shown is T page)
                    return page;
                await Task.Delay(50);
            }
            throw new Xunit.Sdk.XunitException($"{typeof(T).Name} was not shown; {Shown?.GetType().Name} is.");
        }

        public void Dispose()
        {
            if (PopupNavigation.PopupStack.Count > 0)
                PopupNavigation.PopAllAsync().Wait();
            Api.Dispose();
        }
    }
}
