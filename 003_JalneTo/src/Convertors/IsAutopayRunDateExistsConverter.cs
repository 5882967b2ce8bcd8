using System;
using System.Globalization;
using Xamarin.Forms;

namespace JalneTo.Convertors
{
    /// <summary>
    /// True when the run date is set; null or DateTime.MinValue means nothing is scheduled.
    /// </summary>
    public class IsAutopayRunDateExistsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTime runDate && runDate != DateTime.MinValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
