using Xamarin.Forms;

namespace JalneTo.Behaviors
{
    public partial class EntryAllowOnlyDecimalNumberBehavior : Behavior<Entry>
    {
        /// <summary>
        /// Unhooks TextChanged so a detached Entry stops running this filter.
        /// </summary>
        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.TextChanged -= OnEntryTextChanged;
        }
    }
}
