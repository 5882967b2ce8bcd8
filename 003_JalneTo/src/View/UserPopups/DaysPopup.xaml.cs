/*
 * Lets the user pick a day of the month for a schedule view model. Confirming writes the tapped
 * calendar day into the view model's save command and closes the popup; cancelling closes it and
 * leaves the day unchanged.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JalneTo.ViewModel.Autopay;

namespace JalneTo.View.UserPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DaysPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public DaysPopup(ScheduleViewModel scheduleViewModel)
        {
            // Button_Clicked casts the binding context back to ScheduleViewModel, so it must stay
            // that type.
            this.BindingContext = scheduleViewModel;
            InitializeComponent();

            // Listen for background tap
            this.BackgroundClicked += AccountTakeOverPopupView_BackgroundClicked;
        }

        void scheduleCalendar_Tapped(object sender, CustomControls.CurvedLabel e)
        {
        }
        private void AccountTakeOverPopupView_BackgroundClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The tapped label's text must parse as an integer; "15" sets DayOfMonth to 15.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
        {
            var vm = this.BindingContext as ScheduleViewModel;
            // Takes the day from the calendar label's text; with no day tapped the day stays as it was.
            if (scheduleCalendar.SelectedDate != null)
                vm.SaveAutopayCommand.DayOfMonth = Convert.ToInt32(scheduleCalendar.SelectedDate.Text);
            // PopAllAsync closes every open popup, not only this page.
            await PopupNavigation.PopAllAsync();
        }
      

        private async void btnCancel_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.PopAllAsync();
        }
    }
}
