/*
 * A Behavior that, while attached to an Entry, sends every text change to EntryTextFilter.Keep
 * with a pattern of at most six digits; detaching removes the handler.
 */
using Xamarin.Forms;

namespace JalneTo.Behaviors
{
    public partial class EntryAllowOTPBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnEntryTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            // Unsubscribing the same handler keeps a removed behavior from still filtering this
            // Entry.
            bindable.TextChanged -= OnEntryTextChanged;
        }

        /// <summary>
        /// Up to six digits, the length of a one-time code.
        /// </summary>
        private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            // {0,6} allows lengths zero through six, so clearing the field matches, while a
            // seventh digit, e.g. "1234567", does not.
            EntryTextFilter.Keep(sender, e, @"^[0-9]{0,6}$");
        }
    }
}
