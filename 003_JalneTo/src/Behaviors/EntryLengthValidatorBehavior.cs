using Xamarin.Forms;

namespace JalneTo.Behaviors
{
    public partial class EntryLengthValidatorBehavior :Behavior<Entry>
    {
        /// <summary>
        /// Upper bound on the entry's text length.
        /// </summary>
        public int MaxLength { get; set; }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnEntryTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            // Unhooks the handler so a detached behavior no longer edits the entry.
            bindable.TextChanged -= OnEntryTextChanged;          
        }

        /// <summary>
        /// Cuts text longer than MaxLength, typed or pasted, down to MaxLength.
        /// </summary>
        private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue != null && e.NewTextValue.Length > MaxLength)
                ((Entry)sender).Text = e.NewTextValue.Substring(0, MaxLength);
        }
    }
}
