/*
 * Turns a list of payment methods into a horizontal scrolling row of card and bank tiles, and
 * keeps three bindable values in step with those tiles. Setting CardDetailsList rebuilds every
 * tile and then reapplies the disabled state and the selection. SelectedIndex works both ways: it
 * is pushed down to the tiles, and it is pulled back up when a tile toggles its own IsSelected.
 * DisabledMethodList is followed as a property and, when it raises collection changes, as a
 * collection too, so tiles grey out without a rebuild.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using JalneTo.Logic.Models.Payment;
using Xamarin.Forms;

namespace JalneTo.View.UserControls
{
    /// <summary>
    /// Horizontal pager of payment method tiles. SelectedIndex follows the tapped tile (-1 when
    /// none); tiles whose method is in DisabledMethodList are greyed out and cannot be tapped.
    /// </summary>
    public class PaymentMethodListView : ContentView
    {
        /// <summary>
        /// Only a new list value triggers the rebuild; no collection-change handler is attached to
        /// this list.
        /// </summary>
        public static readonly BindableProperty CardDetailsListProperty =
            BindableProperty.Create(nameof(CardDetailsList), typeof(IEnumerable<PaymentMethodBaseModel>), typeof(PaymentMethodListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((PaymentMethodListView)bindable).UpdateDisplay());

        public static readonly BindableProperty DisabledMethodListProperty =
            BindableProperty.Create(nameof(DisabledMethodList), typeof(IEnumerable<PaymentMethodBaseModel>), typeof(PaymentMethodListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((PaymentMethodListView)bindable).OnDisabledMethodListChanged(oldValue, newValue));

        /// <summary>
        /// The default of -1 means no tile is selected. TwoWay lets a tap on a tile reach the bound
        /// view model value.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(PaymentMethodListView), -1, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((PaymentMethodListView)bindable).UpdateSelection());

        public StackLayout _pagerStackLayout;
        public ScrollView _scrollView;

        public PaymentMethodListView()
        {
            _pagerStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            _scrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = _pagerStackLayout
            };
            Content = _scrollView;
        }

        public IEnumerable<PaymentMethodBaseModel> CardDetailsList
        {
            get => (IEnumerable<PaymentMethodBaseModel>)GetValue(CardDetailsListProperty);
            set => SetValue(CardDetailsListProperty, value);
        }

        public IEnumerable<PaymentMethodBaseModel> DisabledMethodList
        {
            get => (IEnumerable<PaymentMethodBaseModel>)GetValue(DisabledMethodListProperty);
            set => SetValue(DisabledMethodListProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        /// <summary>
        /// Tiles must exist before the disabled state and the selection are applied, because both
        /// walk _pagerStackLayout.Children. Any item that is not a CardModel is cast to
        /// BankingModel, so any other subtype throws InvalidCastException.
        /// </summary>
        private void UpdateDisplay()
        {
            _pagerStackLayout.Children.Clear();
            if (CardDetailsList != null)
            {
                foreach (var paymentMethod in CardDetailsList)
                {
                    PaymentMethodView view = paymentMethod is CardModel card
                        ? new PaymentCardView(card)
                        : (PaymentMethodView)new PaymentBankingView((BankingModel)paymentMethod);
                    // Lets a tile that was tapped on its own update SelectedIndex.
                    view.PropertyChanged += PaymentMethodView_PropertyChanged;
                    _pagerStackLayout.Children.Add(view);
                }
            }
            UpdateDisabledMethods();
            UpdateSelection();
        }

        /// <summary>
        /// Selection goes by position. After a rebuild with SelectedIndex 1, the second tile of the
        /// new list is marked, whatever method it holds.
        /// </summary>
        private void UpdateSelection()
        {
            for (int i = 0; i < _pagerStackLayout.Children.Count; i++)
            {
                ((PaymentMethodView)_pagerStackLayout.Children[i]).IsSelected = i == SelectedIndex;
            }
        }

        /// <summary>
        /// Example with tile 0 selected and tile 2 tapped. Tile 2 turns true, so SelectedIndex
        /// becomes 2. That runs UpdateSelection, which sets tile 0 to false. Tile 0's change
        /// arrives here with index 0, not 2, so SelectedIndex stays 2. Tapping tile 2 again
        /// deselects it and gives -1.
        /// </summary>
        private void PaymentMethodView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(PaymentMethodView.IsSelected))
                return;

            var view = (PaymentMethodView)sender;
            int index = _pagerStackLayout.Children.IndexOf(view);
            if (view.IsSelected)
                SelectedIndex = index;
            else if (index == SelectedIndex)
                SelectedIndex = -1;
        }

        /// <summary>
        /// Unhooking the old list stops a replaced collection from still driving this control.
        /// </summary>
        private void OnDisabledMethodListChanged(object oldValue, object newValue)
        {
            // The view models clear and refill the same collection, so its changes are followed.
            if (oldValue is INotifyCollectionChanged oldList)
                oldList.CollectionChanged -= DisabledMethodList_CollectionChanged;
            if (newValue is INotifyCollectionChanged newList)
                newList.CollectionChanged += DisabledMethodList_CollectionChanged;
            UpdateDisabledMethods();
        }

        private void DisabledMethodList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => UpdateDisabledMethods();

        /// <summary>
        /// A null list enables every tile. Disabled tiles are drawn at half opacity, and
        /// PaymentMethodView's tap handler ignores taps while IsEnabled is false.
        /// </summary>
        private void UpdateDisabledMethods()
        {
            foreach (PaymentMethodView view in _pagerStackLayout.Children)
            {
                view.IsEnabled = DisabledMethodList == null || !DisabledMethodList.Contains(view.PaymentMethod);
                view.Opacity = view.IsEnabled ? 1 : 0.5;
            }
        }
    }
}
