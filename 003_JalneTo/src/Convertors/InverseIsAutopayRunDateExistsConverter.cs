/*
 * Shows the opposite of IsAutopayRunDateExistsConverter, so a view can appear only when no autopay
 * run date is set.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JalneTo.Convertors
{
    /// <summary>
    /// Negation of IsAutopayRunDateExistsConverter.
    /// </summary>
    public class InverseIsAutopayRunDateExistsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null, a non-DateTime value or DateTime.MinValue gives true; the cast holds because
            // that converter returns a bool for every input.
            return !(bool)new IsAutopayRunDateExistsConverter().Convert(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
