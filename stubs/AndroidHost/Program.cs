// Stands in for the phone's part in starting the app: the launcher creates MainActivity and runs
// OnCreate; this prints the page the user sees whenever it changes, until standard input closes.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android;
using JalneTo.Droid;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

static class Program
{
    static string ShownPage()
    {
        Page page = PopupNavigation.PopupStack.LastOrDefault();
        if (page == null)
        {
            page = Application.Current?.MainPage;
            if (page?.Navigation.ModalStack.Count > 0)
                page = page.Navigation.ModalStack.Last();
            while (page is TabbedPage || page is NavigationPage)
                page = page is NavigationPage navigation ? navigation.CurrentPage : ((TabbedPage)page).CurrentPage;
        }
        return page?.GetType().Name;
    }

    static void Main()
    {
        TestPhone.Launch(new MainActivity());
        var input = Task.Run(() => Console.In.ReadToEnd());
        string shown = null;
        do
        {
            var now = ShownPage();
            if (now != shown)
                Console.WriteLine(shown = now);
        }
        while (!input.Wait(200));
    }
}
