using System;
using System.Globalization;
using Xamarin.Forms;

namespace JalneTo.Convertors
{
    /// <summary>
    /// Shows the last two digits of the expiry year, so 2027 becomes "27".
    /// </summary>
    public class CardExpirationYearConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string year = value?.ToString().PadLeft(2, '0');
            return year?.Substring(year.Length - 2);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
