/*
 * Renders a single-choice list: a change to ItemsSource, ItemTemplate or SelectedItem triggers
 * Render, which discards all child views and builds one per item from the template. Taps write
 * SelectedItem, which renders again, and edits to an observable ItemsSource do too. Only the
 * current collection is subscribed; the previous one is unhooked when the source changes.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace JalneTo.CustomControls
{
    /// <summary>
    /// One ItemTemplate view per item of ItemsSource; tapping a view makes its item the SelectedItem.
    /// Items with a bool IsSelected property get it set to whether they are the selected one.
    /// </summary>
    public class RadioButtonGroup : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(RadioButtonGroup), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(RadioButtonGroup), null, propertyChanged: (b, o, n) => ((RadioButtonGroup)b).Render());

        /// <summary>
        /// TwoWay by default, so a tap's selection flows back to a bound view-model property
        /// without a Mode in XAML.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem), typeof(object), typeof(RadioButtonGroup), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((RadioButtonGroup)b).Render());

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var group = (RadioButtonGroup)bindable;
            // Unhooked so edits to the old collection no longer rebuild this group and its event
            // no longer holds a reference to it.
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= group.OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += group.OnItemsChanged;
            group.Render();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Render();
        }

        /// <summary>
        /// Rebuilds the views, so templates read the items' IsSelected again after a change.
        /// </summary>
        private void Render()
        {
            // Cleared before the null check, so a missing source or template leaves the group
            // empty rather than showing stale views.
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;

            foreach (object item in ItemsSource)
            {
                // Static Equals means a null SelectedItem marks nothing and every item that
                // compares equal to it is marked; items without IsSelected are skipped. Set before
                // the view is made so its bindings read the current value.
                item.GetType().GetProperty("IsSelected")?.SetValue(item, Equals(item, SelectedItem));

                // CreateContent must yield a View, or this cast throws.
                var view = (Xamarin.Forms.View)ItemTemplate.CreateContent();
                view.BindingContext = item;
                // The foreach variable is fresh on each pass, so each tap selects its own item;
                // the setter then triggers Render, which rebuilds every view.
                view.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SelectedItem = item) });
                Children.Add(view);
            }
        }
    }
}
