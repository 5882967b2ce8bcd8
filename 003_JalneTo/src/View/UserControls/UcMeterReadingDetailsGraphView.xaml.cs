/*
 * Draws a horizontal bar chart of one meter's readings in one series, and rebuilds it each time
 * the bound billing-details model changes. GetGraphData finds the series whose Series name, with
 * "#" removed, equals Header. It takes the first reading set there whose MeterId equals MeterID
 * and pairs each reading with a label. BuildGraphLayout then scales those values to the page width
 * and stacks one row per value. Only a change to MeterReadingsGraphData triggers a redraw, so
 * MeterID and Header must hold their values before the model is set.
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
    public class UcMeterReadingDetailsGraphView : StackLayout
    {

        /// <summary>
        /// One bar: the text its label is cut from, the integer reading it plots, and the hex color
        /// used for the bar.
        /// </summary>
        class GraphData
        {
            public string LabelText { get; set; }
            public int Value { get; set; }
            public string GraphColor { get; set; }
        }
 

        public static readonly BindableProperty MeterIDProperty = BindableProperty.Create("MeterID", typeof(string),
            typeof(UcMeterReadingDetailsGraphView), null, BindingMode.TwoWay);

        /// <summary>
        /// This callback drives every rebuild: each change of the model, including a change to
        /// null, clears the control and draws it again.
        /// </summary>
        public static readonly BindableProperty MeterReadingsGraphDataProperty = BindableProperty.Create("MeterReadingsGraphData", typeof(BillingDetailsModel), typeof(UcMeterReadingDetailsGraphView),null, BindingMode.TwoWay,null, (bindable, oldValue, newValue) =>
        {
            var source = (UcMeterReadingDetailsGraphView)bindable;
            source.UpdateDisplay();
        });

        public static readonly BindableProperty HeaderProperty = BindableProperty.Create("Header", typeof(string),
            typeof(UcMeterReadingDetailsGraphView), null, BindingMode.TwoWay);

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
        /// Exceptions raised while building are caught here and shown in an error dialog with the
        /// stack trace, for example a label text shorter than six characters or a GraphReadings
        /// collection that is not a List. The graph is added to Children only at the end of
        /// BuildGraphLayout, so after a failure the control stays empty. Being async void, this
        /// method cannot be awaited.
        /// </summary>
        public async void UpdateDisplay()
        {
            try{
                Children.Clear();
                BuildGraphLayout();
            }
            catch (Exception e)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, e.StackTrace);
            }
        }

        private void BuildGraphLayout()
        {
            var size = JalneToAppStyle.IsTab ? NamedSize.Medium : NamedSize.Small;
            Children.Clear();
            var height = 20;
            var count = 0;
            var lowestCount = 0;
            var pixelCount = 1d;
            var container = new ScrollView();
            var graphLayout = new StackLayout
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    Orientation = StackOrientation.Vertical
                };
            var dataList = GetGraphData();
            // Both trackers start at 0, so count becomes the largest value but never goes below 0,
            // and lowestCount becomes the smallest value but never goes above 0; readings 5, -3
            // and 12 give 12 and -3.
            foreach (var data in dataList)
            {
                if (count < data.Value)
                    count = data.Value;
                if (lowestCount > data.Value)
                    lowestCount = data.Value;
            }
            // The else below belongs to the inner if, so pixelCount, the width of one unit of
            // value, is computed only when some value is above zero; otherwise it stays 1. When
            // there are negatives, 240 is held back from the page width and the span runs from
            // lowestCount up to count: width 390 with values -10 and 20 gives (390 - 240) / 30 =
            // 5.
            if(count!=0)
            if (lowestCount < 0)
            {
                    pixelCount = (Application.Current.MainPage.Width - 240)/( count + (lowestCount<0?lowestCount*-1:0));
            }
            else
            {
                // When there are no negatives, 190 is held back: width 400 with largest value 30
                // gives (400 - 190) / 30 = 7.
                pixelCount = (Application.Current.MainPage.Width - 190) / count;

            }
                foreach (var data in dataList)
            {
                   var graphItemLayout = new StackLayout
                {
                    Margin = new Thickness(5, 5, 0, 5),
                    Orientation = StackOrientation.Horizontal,
                };
                var graphItem = new BoxView
                {
                    WidthRequest = 1,
                    HeightRequest = height,
                    Margin = new Thickness(-1, -5, -1, -5),
                    BackgroundColor = Color.Gray
                };
                var label = new Label
                {
                    
                    Text = $"{data.LabelText.Substring(0,4)}{data.LabelText.Substring(6)}",

                    WidthRequest = JalneToAppStyle.IsTab ? 60 : 50
                };
                     var button = new Button
                    {
                        FontSize = JalneToAppStyle.IsTab ? 13 : 8,
                        HeightRequest = height,
                        WidthRequest = (data.Value >= 0 ? data.Value : (data.Value * -1))*pixelCount,
                        Text = "",
                        BackgroundColor = Color.FromHex(data.GraphColor),
                        CommandParameter = data.LabelText,
                        TextColor = Color.Gray
                    };
                    // With no negative values, each row is the label, then the bar, then the value
                    // text; a zero value shows no text.
                    if (lowestCount >= 0)
                    {
                        graphItemLayout.Children.Add(label);
                        graphItemLayout.Children.Add(button);
                        graphItemLayout.Children.Add(new Label
                        {
                            Text = data.Value == 0 ? "" : data.Value.ToString(),
                            Margin = new Thickness(3, 0, 0, 0),
                            WidthRequest = JalneToAppStyle.IsTab ? 55 : 45,
                            FontSize = JalneToAppStyle.IsTab ? 13 : 8
                        });
                    }
                    else
                    {

                        if (data.Value < 0)
                        {
                            var negativeStackLayout = new StackLayout();
                            negativeStackLayout.Children.Add(new Label
                            {
                                HorizontalTextAlignment = TextAlignment.End,
                                HorizontalOptions = LayoutOptions.End,

                                Text = data.Value == 0 ? "" : data.Value.ToString(),
                                Margin = new Thickness(3, 0, 0, 0),
                                WidthRequest = JalneToAppStyle.IsTab ? 55 : 45,
                                FontSize = JalneToAppStyle.IsTab ? 13 : 8
                            });
                            negativeStackLayout.Orientation = StackOrientation.Horizontal;

                            // Shifts each negative bar right by the gap between its own length and
                            // the longest negative bar. With lowestCount -10 at 5 per unit, -10
                            // gets 50 - 50 = 0 and -4 gets 50 - 20 = 30, so the right ends of the
                            // negative bars line up. The value text sits to the left of the bar.
                            negativeStackLayout.Margin = new Thickness((lowestCount * -1 * pixelCount) - (data.Value * -1 * pixelCount), 0, 0, 0);
                            graphItemLayout.Children.Add(label);
                            negativeStackLayout.Children.Add(button);
                            graphItemLayout.Children.Add(negativeStackLayout);
                        }
                        else
                        {
                            graphItemLayout.Children.Add(label);
                            // A positive bar starts past the whole negative span plus 50 (60 on
                            // tablets): lowestCount -10 at 5 per unit gives a margin of 50 + 50 =
                            // 100.
                            button.Margin = new Thickness((lowestCount * -1 * pixelCount) + (JalneToAppStyle.IsTab ? 60:50), 0, 0, 0);
                            graphItemLayout.Children.Add(button);
                            graphItemLayout.Children.Add(new Label
                            {
                                Text = data.Value == 0 ? "" : data.Value.ToString(),
                                Margin = new Thickness(3, 0, 0, 0),
                                WidthRequest = JalneToAppStyle.IsTab ? 55 : 45,
                                FontSize = JalneToAppStyle.IsTab ? 13 : 8
                            });
                        }
                    }
                    graphLayout.Children.Add(graphItemLayout);

                
            }
            Children.Add(graphLayout); 
        }

        /// <summary>
        /// Returns an empty list when the model, its GraphsData or a matching meter is missing, and
        /// BuildGraphLayout draws that as an empty layout.
        /// </summary>
        private List<GraphData> GetGraphData()
        {

            if (MeterReadingsGraphData == null)
                return new List<GraphData>();
            var result = new List<GraphData>();
            if (MeterReadingsGraphData.GraphsData != null && MeterReadingsGraphData.GraphsData.Count > 0)
            {
                var graphsData = MeterReadingsGraphData.GraphsData;
                
               
                foreach (var graphData in graphsData)
                {
                    if (graphData.Series.Replace("#","") == Header)
                    {
                        // This cast throws InvalidCastException unless GraphReadings really is a
                        // List<GraphReading>.
                        var graphReadings = (List<GraphReading>)((IList<GraphReading>)graphData.GraphReadings);
                        
                        var graphReading = graphReadings.FindAll(reading=>reading.MeterId==MeterID);
                        var count = 0;
                        if (graphReading != null && graphReading.Count > 0)
                        {
                            
                            // Labels are taken by position from the first series in GraphsData,
                            // not from the matching series. That list therefore needs at least as
                            // many labels as this meter has readings, or the indexer throws.
                            foreach (var reading in graphReading[0].Readings)
                            {
                                result.Add(new GraphData{LabelText = graphsData[0].Labels[count],Value = reading, GraphColor = graphReading[0].GraphColor});
                                count++;
                            }

                            // The search stops at the first series that matches Header and
                            // contains this meter. A matching series without the meter lets it go
                            // on to later series.
                            return result;
                        }
                    }

                }
               
            }
            

            return new List<GraphData>();
        }
    }
}
