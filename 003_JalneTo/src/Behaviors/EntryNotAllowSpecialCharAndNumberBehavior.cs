/*
 * Attaches to an Entry and, on each text change, passes the sender, the event args and a
 * letters-and-spaces pattern to EntryTextFilter.Keep. The handler is removed on detach, so a
 * detached entry no longer triggers it.
 */
using Xamarin.Forms;

namespace JalneTo.Behaviors
{
    public partial class EntryNotAllowSpecialCharAndNumberBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnEntryTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.TextChanged -= OnEntryTextChanged;
        }

        /// <summary>
        /// Letters and spaces only.
        /// </summary>
        private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            EntryTextFilter.Keep(sender, e, @"^[a-zA-Z ]*$");
        }
    }
}
