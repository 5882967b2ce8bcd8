/*
 * Formats an amount for display as currency: numbers and numeric strings get two decimals with
 * grouping, then Strings.CurrencySymbol is put after any leading minus sign.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using JalneTo.Resources;

namespace JalneTo.Convertors
{
    public class AmountFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and "" both give "", with no symbol.
            if (value == null || (value as string) == string.Empty)
            {
                return string.Empty;
            }

            string currentValue = string.Empty;
            if(value is string)
            {
                double amount = 0;
                // A string that fails to parse is kept as is and still gets the symbol, e.g. "abc"
                // becomes the symbol followed by abc.
                if (double.TryParse((string)value, out amount))                
                {
                   // N2 rounds to two places with group separators, e.g. 1234.5 becomes "1,234.50"
                   // in an en-US culture.
                   currentValue = string.Format("{0:N2}", amount);
                }
                else
                {
                    currentValue = (string)value;
                }

            }
            else
                currentValue = string.Format("{0:N2}", value);


            // The minus moves in front of the symbol, e.g. "-12.00" becomes "-" then the symbol
            // then "12.00".
            if (currentValue.StartsWith("-"))
                return string.Format("-{0}", Strings.CurrencySymbol + (currentValue.Substring(1)));
            else
                return Strings.CurrencySymbol + (currentValue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
