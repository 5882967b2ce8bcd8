/*
 * Rebuilds the meter-reading control from MeterReadingsGraphData. The control is cleared first and
 * left empty when the graph config or data is missing or empty; otherwise it shows a tappable
 * meter label beside a picker of meter ids, followed by a details layout and a graph layout.
 */
using System;
using JalneTo.Resources;
using JalneTo.Utility;
using Xamarin.Forms;

namespace JalneTo.View.UserControls
{
    public partial class UcMeterReadingListView : StackLayout
    {
        /// <summary>
        /// Lists the meters of the selected series in a picker; picking one (the first by default)
        /// shows its readings and its graph below.
        /// </summary>
        public async void UpdateDisplay()
        {
            try
            {
                // Cleared before the data check, so stale readings never survive once the data
                // goes away.
                Children.Clear();
                if (MeterReadingsGraphData?.GraphConfig == null || MeterReadingsGraphData.GraphsData == null || MeterReadingsGraphData.GraphsData.Count == 0)
                    return;

                // Must fill _meterIds before the picker takes it as ItemsSource below.
                GetMeterIds();

                var picker = new Picker { Title = _meterLabel, ItemsSource = _meterIds, HorizontalOptions = LayoutOptions.FillAndExpand };
                picker.SelectedIndexChanged += Picker_SelectedIndexChanged;
                var meterLabel = new Label { Text = _meterLabel, VerticalTextAlignment = TextAlignment.Center };
                var meterLabelTap = new TapGestureRecognizer();
                meterLabelTap.Tapped += async (sender, e) => await OnTapped(picker);
                meterLabel.GestureRecognizers.Add(meterLabelTap);

                _DetailsLayout = new StackLayout();
                _GraphLayout = new StackLayout();
                Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { meterLabel, picker } });
                Children.Add(_DetailsLayout);
                Children.Add(_GraphLayout);

                // Setting SelectedIndex raises SelectedIndexChanged for the first meter; it runs
                // last so that _DetailsLayout and _GraphLayout already exist and sit in Children.
                if (_meterIds != null && _meterIds.Count > 0)
                    picker.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                // As an async void method, any failure is caught here and reported in a dialog
                // instead of propagating to the caller.
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
