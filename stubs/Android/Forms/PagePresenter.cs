// Stands in for the Android platform's page display: it shows the application's pages without
// drawing them, sending Appearing/Disappearing as the shown pages change.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms.Platform.Android
{
    sealed class PagePresenter
    {
        readonly Application _application;
        readonly object _gate = new();
        readonly HashSet<Page> _known = new();
        List<Page> _shown = new();
        bool _covered;
        bool _refreshing;
        bool _again;

        internal PagePresenter(Application application)
        {
            _application = application;
            application.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Refresh();
            };
            application.ModalPushed += (_, _) => Refresh();
            application.ModalPopped += (_, _) => Refresh();
            application.DescendantAdded += (_, e) =>
            {
                if (e.Element is Page)
                    Refresh();
            };
            Refresh();
        }

        /// <summary>
        /// While another activity covers the app's, none of its pages is shown.
        /// </summary>
        internal void SetCovered(bool covered)
        {
            lock (_gate)
                _covered = covered;
            Refresh();
        }

        /// <summary>
        /// The shown pages are the top modal page (or MainPage) and, down from it, each container's
        /// current page; the pages that left get Disappearing, then those that came Appearing.
        /// Every page met is platform-enabled, so its dialogs are sent. An application that is no
        /// longer the current one (a later launch replaced it) is not on the screen.
        /// </summary>
        void Refresh()
        {
            if (Application.Current != _application)
                return;
            lock (_gate)
            {
                if (_refreshing)
                {
                    // Called back from a page's Appearing: the outer call shows the change.
                    _again = true;
                    return;
                }
                _refreshing = true;
                try
                {
                    do
                    {
                        _again = false;
                        var mainPage = _application.MainPage;
                        var modalStack = mainPage?.Navigation.ModalStack ?? Array.Empty<Page>();
                        Attach(mainPage);
                        foreach (var modal in modalStack)
                            Attach(modal);
                        var shown = new List<Page>();
                        for (var page = _covered ? null : modalStack.LastOrDefault() ?? mainPage; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
                            shown.Add(page);
                        var left = _shown.Except(shown).ToList();
                        var came = shown.Except(_shown).ToList();
                        _shown = shown;
                        left.ForEach(page => page.SendDisappearing());
                        came.ForEach(page => page.SendAppearing());
                    }
                    while (_again);
                }
                finally
                {
                    _refreshing = false;
                }
            }
        }

        void Attach(Page page)
        {
            if (page == null)
                return;
            if (_known.Add(page))
            {
                page.IsPlatformEnabled = true;
                if (page is NavigationPage navigationPage)
                {
                    navigationPage.Pushed += (_, _) => Refresh();
                    navigationPage.Popped += (_, _) => Refresh();
                    navigationPage.PoppedToRoot += (_, _) => Refresh();
                }
                if (page is MultiPage<Page> multiPage)
                    multiPage.CurrentPageChanged += (_, _) => Refresh();
            }
            var children = page is NavigationPage navigation ? navigation.Navigation.NavigationStack
                : page is MultiPage<Page> tabs ? tabs.Children
                : (IEnumerable<Page>)Array.Empty<Page>();
            foreach (var child in children.ToList())
                Attach(child);
        }
    }
}
