using System;
using System.Globalization;
using Xamarin.Forms;

namespace JalneTo.Convertors
{
    /// <summary>
    /// True when the account has an e-bill: the flag is true or the e-bill id is above zero.
    /// </summary>
    public class IsEBillExistsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && System.Convert.ToInt64(value, culture) > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
