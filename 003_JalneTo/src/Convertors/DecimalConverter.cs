/*
 * Converts a number to text with two decimals, and reads edited text back as a count of cents.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace JalneTo.Convertors
{
    public class DecimalConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value or non-numeric text throws here; e.g. 5 gives "5.00".
            return decimal.Parse(value.ToString()).ToString("F2");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // All non-digits are stripped and the digits are read as cents, e.g. "$12.34" becomes
            // 1234 and then 12.34m; digits too long for a long give zero.
            var stringValue = Regex.Replace(value.ToString(), @"\D", "");

            if (stringValue.Length <= 0)
                return decimal.Zero;

            long longValue;

            if (!long.TryParse(stringValue, out longValue))
                return decimal.Zero;

            if (longValue <= 0)
                return decimal.Zero;

            return ((decimal)longValue) / 100;
        }
    }
}
