/*
 * Lets the user set when an autopay runs. The constructor wraps the passed SaveAutopayCommand in a
 * ScheduleViewModel, which becomes the page's binding context, so the page and the view model edit
 * the same command object. Tap and picker handlers then write the chosen day of month into that
 * command, or clear its end date. Tapping the calendar opens a DaysPopup on Android; on other
 * platforms it focuses the scheduleCalendar picker instead.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Utility;
using JalneTo.View.UserControls;
using JalneTo.ViewModel.Autopay;

namespace JalneTo.View.AutoPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduledViewNew : ContentPage
    {
        public ScheduledViewNew(SaveAutopayCommand saveAutopayCommand)
        {
            InitializeComponent();
            // The binding context must be set first, because BindControlData reads it and the
            // Cancel toolbar item's binding resolves against it.
            BindingContext = new ScheduleViewModel(this.Navigation, saveAutopayCommand);

            BindControlData(saveAutopayCommand);
            AddCancelToolbarButton(true);
        }

        private void BindControlData(SaveAutopayCommand saveAutopayCommand)
        {
            // The calendar starts hidden; scheduleCalendar_Unfocused hides it again whenever the
            // picker loses focus.
            if(this.BindingContext is ScheduleViewModel viewModel)
            {
                viewModel.IsCalendarVisible = false;
            }

            if(saveAutopayCommand != null)
            {
                BindSelectedDate(saveAutopayCommand.DayOfMonth);
            }
        }

        private void BindSelectedDate(int dayOfMonth)
        {
        }

        private void AddCancelToolbarButton(bool isCancelToolbarButtonShow)
        {
            if (isCancelToolbarButtonShow)
            {
                var cancelItem = new ToolbarItem
                {
                    Text = JalneTo.Resources.Strings.ToolbarButtonTextCancel,
                    Order = ToolbarItemOrder.Secondary,
                    Priority = 1
                };

                // The path is a plain string resolved against the view model. A misspelt name
                // raises no error; the item just gets no command.
                cancelItem.SetBinding(MenuItem.CommandProperty, "CancelAutopayCommand");
                this.ToolbarItems.Add(cancelItem);
            }
        }
        /// <summary>
        /// Focuses beforeDaysList so its list opens, then enables it. Any exception from either
        /// step is discarded.
        /// </summary>
        private void beforeDueDaysGesture_Tapped(object sender, EventArgs e)
        {
            try
            {
                (beforeDaysList as VisualElement).Focus();
                (beforeDaysList as VisualElement).IsEnabled = true;
            }
            catch (Exception)
            {
            }
        }

        private async void calendarGesture_Tapped(object sender, EventArgs e)
        {
            if (this.BindingContext is ScheduleViewModel vm)
            {
                if (Device.RuntimePlatform == "Android")
                {
                    // For Android showing in Popup
                    var popup = new UserPopups.DaysPopup(vm);
                    // The popup receives the same view model, so a day chosen there lands on the
                    // same SaveAutopayCommand.
                    popup.HeightRequest = 400;
                    await PopupNavigation.PushAsync(popup);
                }
                else
                {
                    // For IOS opening the Dropdown
                    if (vm.SaveAutopayCommand != null && vm.SaveAutopayCommand.DayOfMonth != 0)
                    {
                        scheduleCalendar.SelectedItem = vm.SaveAutopayCommand.DayOfMonth.ToString();
                    }

                    // Focusing the picker is what opens its dropdown.
                    scheduleCalendar.Focus();
                }
            }
        }

        private void endCalendarGesture_Tapped(object sender, EventArgs e)
        {
            endScheduleCalendar.Focus();
        }

        private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // The cast throws if the handler is attached to anything other than a RadioButton.
            RadioButton ucCustomRadioButton = (RadioButton)sender;
            if (this.BindingContext is ScheduleViewModel vm)
            {
                // Only checking clears the end date; unchecking leaves it unchanged.
                if (ucCustomRadioButton.IsChecked && vm.SaveAutopayCommand != null)
                {
                    vm.SaveAutopayCommand.EndAutoPayDate = null;
                }
            }
        }

        private void scheduleCalendar_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The picker lists the days "1" to "28" as text.
                if (scheduleCalendar.SelectedIndex >= 0 && this.BindingContext is ScheduleViewModel vm)
                {
                    vm.SaveAutopayCommand.DayOfMonth = Convert.ToInt32(scheduleCalendar.SelectedItem);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a null command or text that is not a number, shows a
                // generic error dialog with the stack trace.
                Dialog.ShowErrorDialog(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private void scheduleCalendar_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (this.BindingContext is ScheduleViewModel vm)
                {
                    vm.IsCalendarVisible = false;
                }
            }
            catch (Exception ex)
            {
                Dialog.ShowErrorDialog(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        private void UcCustomRadioButton_CheckChanged(object sender, SelectionChangeEventArgs e)
        {
            try
            {
                // Follows the same rule as RadioButton_CheckedChanged, but for the custom radio
                // control. Here a bad cast or a null command goes to the error dialog.
                UcCustomRadioButton ucCustomRadioButton = (UcCustomRadioButton)sender;
                if (this.BindingContext is ScheduleViewModel vm)
                {
                    if (ucCustomRadioButton.IsChecked)
                    {
                        vm.SaveAutopayCommand.EndAutoPayDate = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Dialog.ShowErrorDialog(JalneTo.Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
