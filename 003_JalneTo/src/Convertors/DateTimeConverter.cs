/*
 * Formats a date value as text, using the binding parameter as the format string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JalneTo.Convertors
{
    public class DateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime dateTimeValue;

            // The value goes through ToString and TryParse, so DateTime values and date strings
            // both work; null becomes "", fails to parse and gives "".
            if (!DateTime.TryParse((value ?? "").ToString(), out dateTimeValue))
            {
                return string.Empty;
            }

            // DateTime.MinValue is treated as no date and gives ""; a null parameter formats with
            // the default pattern.
            if (dateTimeValue != DateTime.MinValue)
            {
                string toFormat = parameter as string;

                return dateTimeValue.ToString(toFormat);
            }


            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
