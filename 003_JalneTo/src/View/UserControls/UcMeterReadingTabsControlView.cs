/*
 * Builds a horizontal strip of tab items, one for each distinct graph series of
 * MeterReadingsGraphData that has at least one non-blank meter id. The strip is rebuilt whenever
 * MeterReadingsGraphData is set, and whenever a tab item sends 'TabChanged' with an index
 * different from SelectedTabID. Each tab carries its series, header and graph config, and the tab
 * whose index equals SelectedTabID is marked active. Failures while building the strip are
 * reported through an error dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

using JalneTo.Logic.Models.Accounts;
using JalneTo.Resources;

using JalneTo.Utility;
using JalneTo.JalneToStyles;

using JalneTo.Service.Models.Accounts;

namespace JalneTo.View.UserControls
{
    public class UcMeterReadingTabsControlView : StackLayout
    {

        StackLayout _MeterDetailsView;


        public static readonly BindableProperty MeterReadingsGraphDataProperty =
        BindableProperty.Create(propertyName: "MeterReadingsGraphData", returnType: typeof(BillingDetailsModel), declaringType: typeof(UcMeterReadingTabsControlView), defaultValue: null, propertyChanged: (bindable, oldValue, newValue) =>
     {
         var view = (UcMeterReadingTabsControlView)bindable;
         view.UpdateDisplay();
     });

        public static readonly BindableProperty SelectedTabNameProperty =
            BindableProperty.Create(propertyName: "SelectedTabName", returnType: typeof(string), declaringType: typeof(UcMeterReadingTabsControlView), defaultValue: null);

        public static readonly BindableProperty SelectedTabIDProperty =
            BindableProperty.Create(propertyName: "SelectedTabID", returnType: typeof(int), declaringType: typeof(UcMeterReadingTabsControlView), defaultValue: null);

        public BillingDetailsModel MeterReadingsGraphData
        {
            get { return (BillingDetailsModel)GetValue(MeterReadingsGraphDataProperty); }
            set { SetValue(MeterReadingsGraphDataProperty, value); }
        }

        public string SelectedTabName
        {
            get { return (string)GetValue(SelectedTabNameProperty); }
            set { SetValue(SelectedTabNameProperty, value); }
        }

        public int SelectedTabID
        {
            get { return (int)GetValue(SelectedTabIDProperty); }
            set { SetValue(SelectedTabIDProperty, value); }
        }

        public UcMeterReadingTabsControlView()
        {
            MessagingCenter.Subscribe<UCCustomTabItemView>(this, "TabChanged", (sender) =>
            {
                // Skipping an unchanged index avoids rebuilding the strip when the active tab is
                // tapped again.
                if (sender.TabID != SelectedTabID)
                {
                    SelectedTabID = sender.TabID;
                    UpdateDisplay();
                }
            });
        }

        public void UpdateDisplay()
        {
            try
            {
                // Old tabs are removed first, so each call leaves one fresh strip as the only
                // child.
                this.Children.Clear();

                // Holds the raw series names already turned into tabs, so a series repeated in
                // GraphsData yields a single tab.
                List<string> lstEmptySeries = new List<string>();
                _MeterDetailsView = new StackLayout();

                StackLayout tabsViews = new StackLayout()
                {
                    Margin = new Thickness(5, 5, 0, 5),
                    Orientation = StackOrientation.Horizontal
                };
                // Tabs are built only when GraphConfig has entries, although the loop walks
                // GraphsData.
                if (MeterReadingsGraphData.GraphConfig.Count > 0)
                {
                    int tabIndex = 0;
                    foreach (var configModel in MeterReadingsGraphData.GraphsData)
                    {
                        // Skips a series already seen (exact match, with '#' included) and any
                        // series whose meter ids are all blank or whitespace.
                        if (lstEmptySeries.FindLast((item) => item == configModel.Series) == null && configModel.MeterIds.LastOrDefault((id) => id.Trim().Length > 0) != null)
                        {
                            UCCustomTabItemView tabModel = new UCCustomTabItemView(tabIndex)
                            {
                                IsActive = (tabIndex == SelectedTabID),
                                Header = configModel.Series.Replace("#", ""),
                                HeaderText = configModel.GraphReadings.FirstOrDefault()?.GraphMeterName ?? string.Empty,
                                AccountGraphConfig = configModel
                            };
                            if (MeterReadingsGraphData.GraphsData.FindLast(data => data.Series.Replace("#", "").Equals(configModel.Series.Replace("#", ""))) != null)

                                tabsViews.Children.Add(tabModel);
                            // Indices count only accepted series: for series '#A', '#A', '#B' with
                            // usable meters, the tabs get index 0 for 'A' and index 1 for 'B'.
                            tabIndex = tabIndex + 1;
                            lstEmptySeries.Add(configModel.Series);
                        }
                    }
                }

                this.Children.Add(tabsViews);
            }
            catch (Exception ex)
            {
                // Errors are shown to the user, with the exception's stack trace as the detail.
                Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
