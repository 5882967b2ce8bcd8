/*
 * Declares a converter contract that maps an array of values to one object.
 */
using System;
using System.Globalization;

namespace JalneTo.Convertors
{
    public interface IMultiValueConverter
    {
        object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);
    }
}
