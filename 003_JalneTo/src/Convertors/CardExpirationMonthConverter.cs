/*
 * Formats a card expiry month for display as at least two characters, padding it with a leading
 * zero.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JalneTo.Convertors
{
    /// <summary>
    /// Shows the expiry month with two digits, so 3 becomes "03".
    /// </summary>
    public class CardExpirationMonthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null stays null, and 3 becomes "03", while "12" or longer text passes through
            // unchanged.
            return value?.ToString().PadLeft(2, '0');
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
