// Stands in for Rg.Plugins.Popup's PopupNavigation: the stack of popups shown above the app.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        static readonly List<PopupPage> _stack = new List<PopupPage>();

        /// <summary>
        /// The popups shown, the topmost last.
        /// </summary>
        public static IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (_stack) return _stack.ToArray(); }
        }

        /// <summary>
        /// Shows the popup above everything; its animations run at once.
        /// </summary>
        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            if (!Popup.IsInitialized)
                throw new InvalidOperationException("You MUST call Rg.Plugins.Popup.Popup.Init(); prior to using it.");
            lock (_stack)
            {
                if (_stack.Contains(page))
                    throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                _stack.Add(page);
            }
            page.Parent = Application.Current;
            page.IsPlatformEnabled = true;
            page.SendAppearing();
            page.SendAppearingAnimationEnd();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Ignores animate, so the popups close at once, while the plugin animates each popup's
        /// exit when it is true.
        /// </summary>
        public static async Task PopAllAsync(bool animate = true)
        {
            PopupPage[] pages;
            lock (_stack)
            {
                if (_stack.Count == 0)
                    throw new IndexOutOfRangeException("No Page in PopupStack");
                pages = _stack.ToArray();
            }
            foreach (var page in pages)
            {
                await RemovePageAsync(page);
            }
        }

        internal static Task RemovePageAsync(PopupPage page)
        {
            lock (_stack)
            {
                if (!_stack.Remove(page))
                    throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
            }
            page.SendDisappearingAnimationBegin();
            page.SendDisappearing();
            return Task.CompletedTask;
        }
    }
}
