/*
 * Formats text as a two-decimal string and reads edited text back as cents; both directions return
 * strings, so the bound property stays a string.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace JalneTo.Convertors
{
    public class StringToDecimalConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For a non-null value that is not a string, the (string) cast throws
            // InvalidCastException.
            if (value == null || (string)value == "")
            {
                return "";
            }
            return decimal.Parse(value.ToString()).ToString("F2");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || (string)value == "")
            {
                return "";
            }
            // Non-digits are dropped and the rest is read as cents, e.g. "1.5" becomes 15 and then
            // "0.15", so a typed decimal point does not keep its place.
            var stringValue = Regex.Replace(value.ToString(), @"\D", "");

            if (stringValue.Length <= 0)
                return decimal.Zero.ToString();

            long longValue;

            if (!long.TryParse(stringValue, out longValue))
                return decimal.Zero.ToString();

            if (longValue <= 0)
                return decimal.Zero.ToString();

            // ToString here uses the current culture, so the separator in the result follows it.
            return (((decimal)longValue) / 100).ToString();
        }
    }
}
