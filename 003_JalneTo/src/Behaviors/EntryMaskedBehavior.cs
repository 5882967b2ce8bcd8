/*
 * Formats an Entry's text against a mask in which 'X' marks a free character and any other
 * character is a literal to insert. Setting Mask rebuilds a position-to-literal map. Each text
 * change then inserts missing literals at their positions and trims input that outgrows the mask.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace JalneTo.Behaviors
{
    public class EntryMaskedBehavior : Behavior<Entry>
    {
        private string _mask = "";
        private IDictionary<int, char> _positions;

        public string Mask
        {
            get
            {
                return _mask;
            }
            set
            {
                _mask = value;
                SetPositions();
            }
        }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        /// <summary>
        /// For mask "XXX-XX" the map is {3:'-'}; a null or empty mask sets the map to null, so the
        /// handler returns without changes.
        /// </summary>
        private void SetPositions()
        {
            if (string.IsNullOrEmpty(Mask))
            {
                _positions = null;
                return;
            }

            var positions = new Dictionary<int, char>();
            for (var i = 0; i < Mask.Length; i++)
            {
                if (Mask[i] != 'X')
                {
                    positions.Add(i, Mask[i]);
                }
            }
            _positions = positions;
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            var entry = sender as Entry;
            string text = entry.Text;

            if (string.IsNullOrWhiteSpace(text) || _positions == null)
            {
                return;
            }

            if (text.Length > _mask.Length)
            {
                // Only the last character is removed, so text typed past the mask's length is
                // dropped.
                entry.Text = text.Remove(text.Length - 1);
                return;
            }

            // With mask "XXX-XX", typing "1234" finds '4' at index 3 and inserts '-', giving
            // "123-4". Setting entry.Text raises TextChanged again, and there the literal matches,
            // so nothing more changes.
            foreach (var position in _positions)
            {
                if (text.Length >= position.Key + 1)
                {
                    var value = position.Value.ToString();
                    if (text.Substring(position.Key, 1) != value)
                    {
                        text = text.Insert(position.Key, value);
                    }
                }
            }
            if (entry.Text != text)
            {
                entry.Text = text;
            }
        }
    }
}
