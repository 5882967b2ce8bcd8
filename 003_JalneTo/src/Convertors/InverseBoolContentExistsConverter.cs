using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace JalneTo.Convertors
{
    /// <summary>
    /// Checks if data exists when is false return true if is true return false
    /// </summary>
    public sealed class InverseBoolContentExistsConverter : IValueConverter
    {
        /// <summary>
        /// Exact negation of BoolContentExistsConverter, so the two conditions must stay identical:
        /// true for null, an empty IList or an empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value is IList && ((IList)value).Count == 0 || value is string && (string)value == string.Empty)
            {
                return true;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
