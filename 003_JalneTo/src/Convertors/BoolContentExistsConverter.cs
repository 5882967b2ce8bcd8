/*
 * Reports whether a bound value has content, returning a bool for the binding.
 */
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace JalneTo.Convertors
{
    /// <summary>
    /// Checks if data exists
    /// </summary>
    public sealed class BoolContentExistsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, an IList with Count 0 and "" give false; every other value, including a
            // whitespace string or an empty collection that is not an IList, gives true.
            if (value == null || value is IList && ((IList)value).Count == 0 || value is string && (string)value == string.Empty)
            {
                return false;
            }

            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
