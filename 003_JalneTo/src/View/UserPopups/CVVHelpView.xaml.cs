using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.UserPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CVVHelpView : PopupPage
    {
        public CVVHelpView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override void OnAppearingAnimationEnd()
        {
            // Brings the content to full opacity once the appearing animation has ended.
            Content.FadeTo(1);
        }

        protected override void OnDisappearingAnimationBegin()
        {
            Content.FadeTo(1);
        }
        protected override bool OnBackButtonPressed()
        {
            // Return true if you don't want to close this popup page when a back button is pressed            
            return base.OnBackButtonPressed();
        }
        protected override bool OnBackgroundClicked()
        {
            // Return false if you don't want to close this popup page when a background of the popup page is clicked           
            return base.OnBackgroundClicked();
        }

        void OnCloseButtonTapped(object sender, EventArgs e)
        {
            CloseAllPopup();
        }

        /// <summary>
        /// Pops every open popup on the stack, not only this one, so any popup that opened this
        /// help view is dismissed too.
        /// </summary>
        private async void CloseAllPopup()
        {
            await PopupNavigation.PopAllAsync();
        }
    }
}
