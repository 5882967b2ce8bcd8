// Stands in for Rg.Plugins.Popup's PopupPage: a page shown above the app's pages.
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public event EventHandler BackgroundClicked;

        public ScaleAnimation Animation { get; set; }

        /// <summary>
        /// What a tap outside the popup does: raises BackgroundClicked and closes the popup when
        /// OnBackgroundClicked allows it.
        /// </summary>
        public async Task SendBackgroundClick()
        {
            BackgroundClicked?.Invoke(this, EventArgs.Empty);
            if (OnBackgroundClicked())
            {
                await PopupNavigation.RemovePageAsync(this);
            }
        }

        protected virtual void OnAppearingAnimationEnd()
        {
        }

        protected virtual void OnDisappearingAnimationBegin()
        {
        }

        /// <summary>
        /// True closes the popup; the plugin's default closes it on a background tap.
        /// </summary>
        protected virtual bool OnBackgroundClicked()
        {
            return true;
        }

        internal void SendAppearingAnimationEnd()
        {
            OnAppearingAnimationEnd();
        }

        internal void SendDisappearingAnimationBegin()
        {
            OnDisappearingAnimationBegin();
        }
    }
}
