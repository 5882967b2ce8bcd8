using JalneTo.Service.Models.Accounts;
using Xamarin.Forms;

namespace JalneTo.View.UserControls
{
    /// <summary>
    /// One tab of the meter readings tab row. A tap sends "TabChanged" with this tab; the tab row
    /// and the meter list redraw for its series.
    /// </summary>
    public class UCCustomTabItemView : ContentView
    {
        private readonly Label _headerLabel;
        private readonly BoxView _activeIndicator;

        public UCCustomTabItemView(int tabID)
        {
            TabID = tabID;
            _headerLabel = new Label { HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("#2e4766") };
            _activeIndicator = new BoxView { HeightRequest = 2, Color = Color.FromHex("#2e4766"), IsVisible = false };
            Content = new StackLayout { Padding = new Thickness(10, 5), Spacing = 3, Children = { _headerLabel, _activeIndicator } };

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) => MessagingCenter.Send(this, "TabChanged");
            GestureRecognizers.Add(tapGestureRecognizer);
        }

        public int TabID { get; }

        /// <summary>
        /// The series name without '#', matched against the graph data.
        /// </summary>
        public string Header { get; set; }

        public string HeaderText
        {
            get => _headerLabel.Text;
            set => _headerLabel.Text = value;
        }

        public bool IsActive
        {
            get => _activeIndicator.IsVisible;
            set
            {
                _activeIndicator.IsVisible = value;
                _headerLabel.FontAttributes = value ? FontAttributes.Bold : FontAttributes.None;
            }
        }

        public GraphData AccountGraphConfig { get; set; }
    }
}
