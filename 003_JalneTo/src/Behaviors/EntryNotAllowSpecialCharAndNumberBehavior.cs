using Xamarin.Forms;

namespace JalneTo.Behaviors
{
    public partial class EntryNotAllowSpecialCharAndNumberBehavior : Behavior<Entry>
    {
        /// <summary>
        /// Detaching removes the handler so the entry stops being filtered.
        /// </summary>
        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.TextChanged -= OnEntryTextChanged;
        }
    }
}
