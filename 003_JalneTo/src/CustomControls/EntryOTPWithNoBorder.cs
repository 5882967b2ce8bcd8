/*
 * An Entry that links to a next and a previous Entry through bindable properties, so OTP boxes can
 * be chained. Next moves focus forward and can carry a value into the next box; Previous moves
 * focus back.
 */
using Xamarin.Forms;

namespace JalneTo.CustomControls
{
    public class EntryOTPWithNoBorder : Entry
    {
        /// <summary>
        /// The trailing nulls leave validation, change callbacks and a default value creator unset.
        /// </summary>
        public static readonly BindableProperty NextEntryProperty = BindableProperty.Create(
         "NextEntry",
         typeof(Entry),
         typeof(EntryOTPWithNoBorder),
         default(Entry),
         BindingMode.OneWay,
         null,
         null,
         null,
         null,
         null
     );

        public Entry NextEntry
        {
            get { return (Entry)GetValue(NextEntryProperty); }
            set { SetValue(NextEntryProperty, value); }
        }

        public static readonly BindableProperty PreviousEntryProperty = BindableProperty.Create(
         "PreviousEntry",
         typeof(Entry),
         typeof(EntryOTPWithNoBorder),
         default(Entry),
         BindingMode.OneWay,
         null,
         null,
         null,
         null,
         null
     );

        public Entry PreviousEntry
        {
            get { return (Entry)GetValue(PreviousEntryProperty); }
            set { SetValue(PreviousEntryProperty, value); }
        }

        /// <summary>
        /// Nothing happens when NextEntry is null, e.g. on the last box; focus moves before the
        /// text is set, and a null or empty value leaves the next box's text unchanged.
        /// </summary>
        public void Next(string value)
        {
            if (NextEntry != null)
            {
                NextEntry.Focus();
                if (!string.IsNullOrEmpty(value))
                    NextEntry.Text = value;
            }
        }

        /// <summary>
        /// Focus moves back only when a previous Entry is set.
        /// </summary>
        public void Previous()
        {
            if (PreviousEntry != null)
                PreviousEntry.Focus();
        }
    }
}
