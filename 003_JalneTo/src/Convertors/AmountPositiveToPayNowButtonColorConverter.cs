/*
 * Picks a pay button color from an amount: a string that parses to a negative number gives grey
 * #cccccc, and anything else gives #2e4766.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JalneTo.Convertors
{
    public class AmountPositiveToPayNowButtonColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double inputAmount = 0;
            // Null short-circuits with inputAmount still 0, so it gets the default color; a
            // non-string value makes the (string) cast throw.
            if (value == null || double.TryParse((string)value, out inputAmount))
            {
                if (inputAmount < 0)
                    return Color.FromHex("#cccccc");
            }

            return Color.FromHex("#2e4766");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
