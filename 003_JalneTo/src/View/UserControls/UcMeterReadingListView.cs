/*
 * Shows meter readings for the graph series of the currently chosen tab, with a picker that
 * selects one meter and then shows that meter's detail and graph views. It listens for the
 * 'TabChanged' message from tab items, copies the tab's index, graph config and header into its
 * own state, and redraws through UpdateDisplay, which also runs whenever MeterReadingsGraphData is
 * set. GetMeterIds resolves the header's series to its list of meter ids, and a picker choice
 * rebuilds both child layouts for the chosen MeterID.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using JalneTo.Logic.Models.Accounts;
using JalneTo.ViewModel;
using JalneTo.JalneToStyles;
using JalneTo.Resources;
using System.Threading.Tasks;
using JalneTo.Service.Models.Accounts;

namespace JalneTo.View.UserControls
{
    public partial class UcMeterReadingListView : StackLayout
    {
        string _meterLabel;

        List<string> _meterIds;
        string _meterID;
        int _selectedTabID;
        StackLayout _DetailsLayout;

        StackLayout _GraphLayout;

        GraphData _graphConfig;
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


        public static readonly BindableProperty HeaderProperty =
        BindableProperty.Create(propertyName: "Header", returnType: typeof(string), declaringType: typeof(UcMeterReadingListView), defaultValue: null);

        public static readonly BindableProperty MeterIDProperty =
           BindableProperty.Create(propertyName: "MeterID", returnType: typeof(string), declaringType: typeof(UcMeterReadingListView), defaultValue: null);

        public static readonly BindableProperty MeterReadingsGraphDataProperty =
           BindableProperty.Create(propertyName: "MeterReadingsGraphData", returnType: typeof(BillingDetailsModel), declaringType: typeof(UcMeterReadingListView), defaultValue: null, propertyChanged: (bindable, oldValue, newValue) =>
           {
               var view = (UcMeterReadingListView)bindable;
               view.UpdateDisplay();
           });

        public UcMeterReadingListView()
        {
            // This instance is the subscriber, so any tab item sending 'TabChanged' updates the
            // tab state here and triggers a redraw.
            MessagingCenter.Subscribe<UCCustomTabItemView>(this, "TabChanged", (sender) =>
            {
                _selectedTabID = sender.TabID;
                _graphConfig = sender.AccountGraphConfig;
               Header = sender.Header;
                UpdateDisplay();
            });
        }

        private void GetMeterIds()
        {
            // Ids are resolved only when the selected tab index falls within GraphConfig;
            // otherwise _meterIds and _meterLabel keep their previous values.
            if (_selectedTabID < MeterReadingsGraphData.GraphConfig.Count)
            {
                if (Header == null)
                {
                    // With no header yet, the first series is used with '#' removed, e.g. '#A1'
                    // becomes 'A1'.
                    Header = MeterReadingsGraphData.GraphsData[0].Series.Replace("#", "");
                }
                // Takes the last series whose '#'-stripped name equals Header; when none matches,
                // the meter list stays empty.
                GraphData model = MeterReadingsGraphData.GraphsData.FindLast((item) => item.Series.Replace("#", "").Equals(Header));
                _meterIds = new List<string>();
                if (model != null)
                {
                    _meterIds = (List<string>)model.MeterIds;
                }

                _meterLabel = Strings.MeterReadingDetails_MeterLabel;  
            }
        }

        private async Task<bool> OnTapped(Picker picker)
        {
            picker.Focus();
            return true;
        }

        private void Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = (Picker)sender;

            // Replacing the children rather than adding to them leaves exactly one details view
            // and one graph view, both for the chosen meter.
            MeterID = (picker.SelectedItem).ToString();
            _DetailsLayout.Children.Clear();
            _DetailsLayout.Children.Add(new UcMeterReadingDetailsView()
            {
                MeterID = MeterID,
                Header = Header,
                MeterReadingsGraphData = MeterReadingsGraphData
            });
            _GraphLayout.Children.Clear();
            _GraphLayout.Children.Add(new UcMeterReadingDetailsGraphView()
            {
                MeterID = MeterID,
                Header = Header,
                MeterReadingsGraphData = MeterReadingsGraphData
            });
        }

    }
}
