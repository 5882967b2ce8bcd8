using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace JalneTo.Behaviors
{
    internal static class EntryTextFilter
    {
        /// <summary>
        /// Puts the previous text back when the new text does not fully match the pattern.
        /// </summary>
        internal static void Keep(object sender, TextChangedEventArgs e, string pattern)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue) && !Regex.IsMatch(e.NewTextValue, pattern))
                ((Entry)sender).Text = e.OldTextValue;
        }
    }
}
