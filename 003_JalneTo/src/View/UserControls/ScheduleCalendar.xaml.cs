/*
 * Highlights one tapped date label at a time in a calendar view and reports the choice. The tap
 * handler first resets the styling of the label held in SelectedDate. It then passes the tapped
 * label to NotifyDateSelected, which stores it, styles it with the two color properties and a
 * corner radius of 4, and raises DateSelected. SelectedDate is the only state the two steps share.
 */
using System;
using Label = Xamarin.Forms.Label;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.CustomControls;

namespace JalneTo.View.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduleCalendar : ContentView
    {
        public ScheduleCalendar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts as null, so the first tap has no previous label to reset.
        /// </summary>
        public static readonly BindableProperty SelectedDateProperty =
           BindableProperty.Create(nameof(SelectedDate), typeof(CurvedLabel), typeof(ScheduleCalendar),
            default(string));

        public static readonly BindableProperty SelectedDateFontColorProperty =
           BindableProperty.Create(nameof(SelectedDateFontColor), typeof(Color), typeof(ScheduleCalendar),
        defaultValue:Color.FromHex("#FFFFFF"));

        public static readonly BindableProperty SelectedDateBackgroundColorProperty =
       BindableProperty.Create(nameof(SelectedDateBackgroundColor), typeof(Color), typeof(ScheduleCalendar),
    defaultValue: Color.FromHex("#2e4766"));
       

        public CurvedLabel SelectedDate
        {
            get => (CurvedLabel)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }

        public Color SelectedDateFontColor
        {
            get => (Color)GetValue(SelectedDateFontColorProperty);
            set => SetValue(SelectedDateFontColorProperty, value);
        }

        public Color SelectedDateBackgroundColor
        {
            get => (Color)GetValue(SelectedDateBackgroundColorProperty);
            set => SetValue(SelectedDateBackgroundColorProperty, value);
        }



        public event EventHandler<CurvedLabel> DateSelected;
        /// <summary>
        /// Stores the label before styling it, so the next tap can find it and reset it. Listeners
        /// are told only after styling, and the event is skipped when nothing has subscribed.
        /// </summary>
        private void NotifyDateSelected(CurvedLabel dateSelected)
        {
            SelectedDate = dateSelected;
            SelectedDate.TextColor = SelectedDateFontColor;
            SelectedDate.CurvedCornerRadius = 4;
            SelectedDate.CurvedBackgroundColor = SelectedDateBackgroundColor;
            DateSelected?.Invoke(this, dateSelected);
        }

      

        /// <summary>
        /// Expects sender to be a CurvedLabel, since the cast below throws for any other sender.
        /// Tapping the label that is already selected resets it and then styles it again.
        /// </summary>
        private void ScheduleCalendarDateTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            //Check if has been any date selecred before
            if (SelectedDate != null)
            {
                //Remove Background color from the previous selected Date
                SelectedDate.BackgroundColor = Color.Default;
                // Default colors and a radius of 0 undo what NotifyDateSelected applied.
                SelectedDate.TextColor = Color.Default;
                SelectedDate.CurvedCornerRadius = 0;
                SelectedDate.CurvedBackgroundColor = Color.Default;
            }

            //Send the selected Date to the listeners
            NotifyDateSelected((CurvedLabel)sender);

        }
    }
}
