// Stands in for XamForms.Controls.Calendar: a month calendar whose days the user taps to pick a date.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace XamForms.Controls
{
    public class Calendar : ContentView
    {
        public static readonly BindableProperty StartDateProperty =
            BindableProperty.Create(nameof(StartDate), typeof(DateTime), typeof(Calendar), DateTime.Today);

        public static readonly BindableProperty MinDateProperty =
            BindableProperty.Create(nameof(MinDate), typeof(DateTime?), typeof(Calendar), null);

        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(Calendar), null, BindingMode.TwoWay);

        public static readonly BindableProperty DateCommandProperty =
            BindableProperty.Create(nameof(DateCommand), typeof(ICommand), typeof(Calendar), null);

        /// <summary>
        /// A day of the month shown.
        /// </summary>
        public DateTime StartDate
        {
            get => (DateTime)GetValue(StartDateProperty);
            set => SetValue(StartDateProperty, value);
        }

        /// <summary>
        /// The first day that can be picked; earlier days are disabled.
        /// </summary>
        public DateTime? MinDate
        {
            get => (DateTime?)GetValue(MinDateProperty);
            set => SetValue(MinDateProperty, value);
        }

        public DateTime? SelectedDate
        {
            get => (DateTime?)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }

        /// <summary>
        /// Runs with the date the user tapped.
        /// </summary>
        public ICommand DateCommand
        {
            get => (ICommand)GetValue(DateCommandProperty);
            set => SetValue(DateCommandProperty, value);
        }

        public int BorderWidth { get; set; }
        public int DisabledBorderWidth { get; set; }
        public int SelectedBorderWidth { get; set; }
        public Color SelectedBorderColor { get; set; }
        public Color DisabledBackgroundColor { get; set; }
        public Color DisabledTextColor { get; set; }
        public bool ShowNumberOfWeek { get; set; }
        public Color TitleLabelTextColor { get; set; }
        public double TitleLabelFontSize { get; set; }
        public FontAttributes TitleLabelFontAttributes { get; set; }
        public int TitleLeftArrowBorderWidth { get; set; }
        public FontAttributes TitleLeftArrowFontAttributes { get; set; }
        public double TitleLeftArrowFontSize { get; set; }
        public Color TitleLeftArrowTextColor { get; set; }
        public int TitleRightArrowBorderWidth { get; set; }
        public FontAttributes TitleRightArrowFontAttributes { get; set; }
        public double TitleRightArrowFontSize { get; set; }
        public Color TitleRightArrowTextColor { get; set; }

        /// <summary>
        /// What a tap on a day does: a day before MinDate is disabled and does nothing (false);
        /// another day becomes the selected date and DateCommand runs with it.
        /// </summary>
        public bool TapDate(DateTime date)
        {
            if (MinDate.HasValue && date.Date < MinDate.Value.Date)
                return false;
            SelectedDate = date.Date;
            if (DateCommand?.CanExecute(date.Date) == true)
                DateCommand.Execute(date.Date);
            return true;
        }
    }
}
