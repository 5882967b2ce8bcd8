/*
 * Shows a summary card for one meter's readings in one series, and rebuilds it each time the bound
 * billing-details model changes. GetReadingData finds the series whose Series name, with "#"
 * removed, equals Header. It returns the first GraphReading there whose MeterId equals MeterID.
 * BuildLayout places that reading's name, total usage, read dates and readings in a two-column,
 * three-row grid inside a Frame. Changing MeterID or Header alone does not redraw, so both must be
 * set before the model is.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Resources;
using JalneTo.Service.Models.Accounts;
using JalneTo.Utility;
using JalneTo.JalneToStyles;
using BillingDetailsModel = JalneTo.Logic.Models.Accounts.BillingDetailsModel;

namespace JalneTo.View.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class UcMeterReadingDetailsView : StackLayout
    {

       

        /// <summary>
        /// MeterID is read only while a rebuild runs; setting it by itself leaves the card as it
        /// is.
        /// </summary>
        public static readonly BindableProperty MeterIDProperty = BindableProperty.Create("MeterID", typeof(string),
            typeof(UcMeterReadingDetailsView), null, BindingMode.TwoWay);

        /// <summary>
        /// Every change of the model, including a change to null, clears the card and builds it
        /// again through UpdateDisplay.
        /// </summary>
        public static readonly BindableProperty MeterReadingsGraphDataProperty = BindableProperty.Create("MeterReadingsGraphData", typeof(BillingDetailsModel), typeof(UcMeterReadingDetailsView), null, BindingMode.TwoWay,null, (bindable, oldValue, newValue) =>
        {
            var source = (UcMeterReadingDetailsView)bindable;
            source.UpdateDisplay();
        });

        public static readonly BindableProperty HeaderProperty = BindableProperty.Create("Header", typeof(string),
            typeof(UcMeterReadingDetailsView), null, BindingMode.TwoWay);

        public BillingDetailsModel MeterReadingsGraphData
        {
            get { return (BillingDetailsModel)GetValue(MeterReadingsGraphDataProperty); }
            set { SetValue(MeterReadingsGraphDataProperty, value); }
        }


        public string MeterID
        {
            get { return (string)GetValue(MeterIDProperty); }
            set { SetValue(MeterIDProperty, value); }
        }


        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
  
        /// <summary>
        /// Errors raised while building, such as GraphReadings not being a List, are shown in an
        /// error dialog with the stack trace. Children is cleared first and the Frame is added
        /// last, so a failure leaves the control empty. Being async void, this method cannot be
        /// awaited by callers.
        /// </summary>
        public async void UpdateDisplay()
        {
            try{
                Children.Clear();
                BuildLayout();
            }
            catch (Exception e)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, e.StackTrace);
            }
        }

        private void BuildLayout()
        {
            // Clearing again here keeps the card the only child even when BuildLayout is reached
            // without UpdateDisplay.
            Children.Clear();
            var result = 0;

            var container = new StackLayout
            {
                Margin = 10,
                Orientation = StackOrientation.Vertical
            };

            var reading = GetReadingData();

            // The card is drawn only when a reading was found and its MeterName is set; otherwise
            // the control stays empty. The test reads MeterName, but the heading below shows
            // GridMeterName.
            if (reading != null && reading.MeterName != null)
            {
                // Two columns and three rows: row 0 holds the meter name and total usage, row 1
                // the previous and current read dates, and row 2 the previous and present
                // readings.
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.RowDefinitions.Add(new RowDefinition());
                grid.RowDefinitions.Add(new RowDefinition());
                grid.RowDefinitions.Add(new RowDefinition());
                var meterName = new Label
                {
                    Text = reading.GridMeterName,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = JalneToAppStyle.IsTab ? 22 : 18,
                    TextColor = Color.FromHex("#6a7eb8"),
                    
                };
                // Grid.Children.Add takes the column first and then the row, so (0, 0) is the
                // top-left cell.
                grid.Children.Add(meterName,0,0);
                var usageText = new Label
                {
                    Text = $"{Strings.LabelTextTotalUsage}:",
                    TextColor = Color.FromHex("#949494"),
                    FontSize = JalneToAppStyle.IsTab ? 18 : 14
                };
                var usageCount = new Label
                {
                    Text = reading.UsageReading,
                    TextColor = Color.FromHex("#666666"),
                    
                    FontAttributes = FontAttributes.Bold,
                    FontSize = JalneToAppStyle.IsTab ? 18 : 14
                };
                // Total usage puts its caption and value side by side, while every other cell
                // stacks its caption above its value.
                var usageSatckLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                usageSatckLayout.Children.Add(usageText);
                usageSatckLayout.Children.Add(usageCount);
                grid.Children.Add(usageSatckLayout,1,0);
                var prevDateText = new Label
                {
                    Text = $"{Strings.LabelTextPrevReadDate}",
                    TextColor = Color.FromHex("#949494"),
                    
                    FontSize = JalneToAppStyle.IsTab ? 18 : 14
                };
                var prevDateCount = new Label
                {
                    Text = reading.PreviousReadDate,
                    TextColor = Color.FromHex("#666666"),
                    
                    FontAttributes = FontAttributes.Bold,
                    FontSize = JalneToAppStyle.IsTab ? 18 : 14
                };
                var prevDateStacklayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                };
                prevDateStacklayout.Children.Add(prevDateText);
                prevDateStacklayout.Children.Add(prevDateCount);
                grid.Children.Add(prevDateStacklayout,0,1);
                var readDateText = new Label
                {
                    Text = $"{Strings.LabelTextCurrentReadingDate}",
                    TextColor = Color.FromHex("#949494"),
                    FontSize = JalneToAppStyle.IsTab ? 18 : 14
                    
                };
                var readDateCount = new Label
                {
                    Text = reading.CurrentReadDate,
                    TextColor = Color.FromHex("#666666"),
                    
                    FontAttributes = FontAttributes.Bold,
                    FontSize = JalneToAppStyle.IsTab ? 18 : 14
                };
                var readDateStacklayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };
                readDateStacklayout.Children.Add(readDateText);
                readDateStacklayout.Children.Add(readDateCount);
                grid.Children.Add(readDateStacklayout,1,1);
                // The top margin of 10 on the row-2 captions separates the readings from the dates
                // above them.
                var prevReadingText = new Label
                {
                    Text = $"{Strings.LabelTextPrevReadings}",
                    TextColor = Color.FromHex("#949494"),
                    FontSize = JalneToAppStyle.IsTab ? 18 : 14,
                    Margin = new Thickness(0, 10, 0, 0)
                };
                var prevReadingCount = new Label
                {
                    Text = reading.PreviousReading,
                    TextColor = Color.FromHex("#666666"),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = JalneToAppStyle.IsTab ? 18 : 14
                };
                var prevReadingStacklayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };
                prevReadingStacklayout.Children.Add(prevReadingText);
                prevReadingStacklayout.Children.Add(prevReadingCount);
                grid.Children.Add(prevReadingStacklayout,0,2);
                var presentReadingText = new Label
                {
                    Text = $"{Strings.LabelTextPresentText}",
                    TextColor = Color.FromHex("#949494"),
                    FontSize = JalneToAppStyle.IsTab ? 18 : 14,
                    Margin = new Thickness(0, 10, 0, 0)
                };
                var presentReadingCount = new Label
                {
                    Text = reading.CurrentReading,
                    TextColor = Color.FromHex("#666666"),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = JalneToAppStyle.IsTab ? 18 : 14
                };
                var presentReadingStacklayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };
                presentReadingStacklayout.Children.Add(presentReadingText);
                presentReadingStacklayout.Children.Add(presentReadingCount);
                grid.Children.Add(presentReadingStacklayout,1,2);
                    // The Frame wrapping the grid becomes the control's only child.
                    var frame = new Frame
                    {
                        Content = grid
                    };
                    Children.Add(frame);
               

            }
        }

       

        /// <summary>
        /// Every path returns a GraphReading rather than null. It is the first match, or a new one
        /// when the model, its GraphsData or a matching meter is missing. BuildLayout's MeterName
        /// test then decides whether anything is drawn.
        /// </summary>
        private GraphReading GetReadingData()
        {
            if (MeterReadingsGraphData == null)
                return new GraphReading();
            var result = new List<GraphData>();
            if (MeterReadingsGraphData.GraphsData != null && MeterReadingsGraphData.GraphsData.Count > 0)
            {
                var graphsData = MeterReadingsGraphData.GraphsData;


                foreach (var graphData in graphsData)
                {
                    // Series names are compared with every "#" removed, so a series named "#X"
                    // matches a Header of "X".
                    if (graphData.Series.Replace("#", "") == Header)
                    {
                        // This cast throws InvalidCastException unless GraphReadings really is a
                        // List<GraphReading>; UpdateDisplay catches the exception.
                        var graphReadings = (List<GraphReading>)((IList<GraphReading>)graphData.GraphReadings);

                        // When several readings share this MeterId, only the first one is
                        // returned.
                        var graphReading = graphReadings.FindAll(reading => reading.MeterId == MeterID);
                        var count = 0;
                        if (graphReading != null && graphReading.Count > 0)
                        {
                           
                                return graphReading[0];
                        }
                    }

                }
                // A series without this meter does not end the search. Only after every series has
                // been checked does a new, empty GraphReading come back.
                return new GraphReading();

            }


            return new GraphReading();
        }
    }
}
