using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.CustomControls;

namespace JalneTo.View.UserControls
{
    /// <summary>
    /// Row of month chips (Value = months back) for the history and statement lists; the twin of
    /// ScheduleCalendar.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryMonthFilter : ContentView
    {
        public HistoryMonthFilter()
        {
            InitializeComponent();
        }

        private CurvedLabel _selectedFilter;

        public event EventHandler<CurvedLabel> HistoryFilterTapped;

        /// <summary>
        /// Highlights the chip and clears the previous one; a null chip only clears. It does not
        /// raise HistoryFilterTapped, so the pages can mark their starting filter with it.
        /// </summary>
        public void NotifyDateSelected(CurvedLabel filterSelected)
        {
            if (_selectedFilter != null)
            {
                _selectedFilter.TextColor = Color.Default;
                _selectedFilter.CurvedCornerRadius = 0;
                _selectedFilter.CurvedBackgroundColor = Color.Default;
            }

            _selectedFilter = filterSelected;
            if (filterSelected != null)
            {
                filterSelected.TextColor = Color.FromHex("#FFFFFF");
                filterSelected.CurvedCornerRadius = 4;
                filterSelected.CurvedBackgroundColor = Color.FromHex("#2e4766");
            }
        }

        private void HistoryFilterTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            NotifyDateSelected((CurvedLabel)sender);
            HistoryFilterTapped?.Invoke(this, (CurvedLabel)sender);
        }
    }
}
