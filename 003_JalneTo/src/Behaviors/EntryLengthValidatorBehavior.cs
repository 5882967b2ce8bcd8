using Xamarin.Forms;

namespace JalneTo.Behaviors
{
    public partial class EntryLengthValidatorBehavior :Behavior<Entry>
    {
        /// <summary>
        /// Upper bound on the entry's text length; the handler that enforces it is attached
        /// elsewhere in this partial class.
        /// </summary>
        public int MaxLength { get; set; }
        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            // Unhooks the handler so a detached behavior no longer edits the entry.
            bindable.TextChanged -= OnEntryTextChanged;          
        }

    }
}
