using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using JalneTo.CustomControls;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.View.UserControls;
using JalneTo.ViewModel.Autopay;
using Strings = JalneTo.Resources.Strings;

namespace JalneTo.View.Autopay
{
    public partial class ScheduleView : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ScheduleView"/> class.
        /// </summary>
        /// <param name="saveAutopayCommand">autopay command</param>
        public ScheduleView(SaveAutopayCommand saveAutopayCommand)
        {
            InitializeComponent();
            // BindingContext must be set before BindControlData, which only acts when it is a
            // ScheduleViewModel.
            BindingContext = new ScheduleViewModel(Navigation, saveAutopayCommand);
            BindControlData(saveAutopayCommand);
            AddCancelToolbarButton(isCancelToolbarButtonShow: true);
        }

        /// <summary>
        /// This method is used for the cancel button show/hide from the toolbar
        /// </summary>
        /// <param name="isCancelToolbarButtonShow">
        /// this parameter is used for check the button visibility
        /// true = visible, false = hide
        /// </param>
        private void AddCancelToolbarButton(bool isCancelToolbarButtonShow)
        {
            if (isCancelToolbarButtonShow)
            {
                var cancelToolBarItem = new ToolbarItem()
                {
                    Text = Strings.ToolbarButtonTextCancel,
                    Order = ToolbarItemOrder.Primary,
                    Priority = 1,
                };
                // The binding resolves against the page's BindingContext, so the view model must
                // expose CancelAutopayCommand.
                cancelToolBarItem.SetBinding(ToolbarItem.CommandProperty, "CancelAutopayCommand");
                this.ToolbarItems.Add(cancelToolBarItem);
            }
        }

        /// <summary>
        /// This event is used for focus the payment frequency picker after tapping on it.
        /// </summary>
        private async void paymentFrequncyGesture_Tapped(object sender, EventArgs e)
        {
            // The 600 ms wait lets the tap finish before the picker takes focus; removing it
            // changes when the picker opens.
            await Task.Delay(600);
            paymentFrequencyList.Focus();
        }

        /// <summary>
        /// This event is used for selecting the date of payment.
        /// </summary>
        private void scheduleCalendar_Tapped(object sender, CurvedLabel label)
        {
            if (BindingContext is ScheduleViewModel scheduleViewModel)
            {
                // Stores the tapped day straight on the shared command, then hides the calendar so
                // one tap both picks and closes.
                scheduleViewModel.SaveAutopayCommand.DayOfMonth = label.Value;
                scheduleViewModel.IsCalendarVisible = false;
            }
        }

        /// <summary>
        /// This event is used for show/ hide the calendar on tapping over the control
        /// </summary>
        private void calendarGesture_Tapped(object sender, EventArgs e)
        {
            if (BindingContext is ScheduleViewModel scheduleViewModel)
            {
                // Toggles visibility, so tapping the control again closes an open calendar without
                // changing the day.
                scheduleViewModel.IsCalendarVisible = !scheduleViewModel.IsCalendarVisible;
            }
        }

        /// <summary>
        /// This is used for focus the before due days picker after tapping on it.
        /// </summary>
        private async void beforeDueDaysGesture_Tapped(object sender, EventArgs e)
        {
            await Task.Delay(600);
            beforeDaysList.Focus();
        }

        /// <summary>
        /// This method is used for binding the controls data
        /// </summary>
        /// <param name="saveAutopayCommand">saveAutopayCommand</param>
        private void BindControlData(SaveAutopayCommand saveAutopayCommand)
        {
            // BindingContext is set in the constructor before this runs, so the calendar always
            // starts hidden.
            if (BindingContext is ScheduleViewModel scheduleViewModel)
            {
                scheduleViewModel.IsCalendarVisible = false;
            }

            // A null command skips highlighting, so the view still opens with no day chosen.
            if (saveAutopayCommand != null)
            {
                BindSelectedDate(saveAutopayCommand.DayOfMonth);
            }
        }

        /// <summary>
        /// This method is used for binding the selected date
        /// </summary>
        /// <param name="dayOfMonth">dayOfMonth</param>
        private void BindSelectedDate(int dayOfMonth)
        {
            // Zero or a negative day means no saved selection, so nothing is highlighted and the
            // calendar keeps its default look.
            if (dayOfMonth > 0)
            {
                // The calendar content is cast to StackLayout without a type check; any other
                // content type throws InvalidCastException rather than yielding null.
                StackLayout stackLayout = (StackLayout)scheduleCalendar.Content;

                if (stackLayout != null && stackLayout.Children != null && stackLayout.Children.Count > 0)
                {
                    foreach (Xamarin.Forms.View item in stackLayout.Children)
                    {
                        // Each row must be a StackLayout whose children are all CurvedLabel, or
                        // the casts throw. The first label whose Value equals the day wins.
                        var label = Enumerable.FirstOrDefault(((StackLayout)item).Children, objLabel => ((CurvedLabel)objLabel).Value == dayOfMonth);

                        if (label != null)
                        {
                            scheduleCalendar.SelectedDate = (CurvedLabel)label;
                            ((CurvedLabel)label).TextColor = Color.FromHex("#FFFFFF");
                            ((CurvedLabel)label).CurvedCornerRadius = 4;
                            ((CurvedLabel)label).CurvedBackgroundColor = Color.FromHex("#2e4766");
                            // Stops after the first match so only one label is marked as selected.
                            break;
                        }
                    }
                }
            }
        }
    }
}
