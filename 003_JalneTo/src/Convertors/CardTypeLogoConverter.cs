/*
 * Maps a card type's text to a logo image: the value's ToString() is compared, lowercased, against
 * three names, and null or any other name gives null. ConvertBack throws, so it only serves
 * one-way bindings.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace JalneTo.Convertors
{
    public class CardTypeLogoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {        

            if (value == null)
            {
                return null;
            }
            // ToString() lets an enum and a string work alike; e.g. a value whose text is
            // "AmericanExpress" lowers to "americanexpress" and matches the second branch.
            string valueLowercase = value.ToString();

            if (valueLowercase.ToLower().Equals("visa"))
            {
                return ImageSource.FromResource("JalneTo.Images.visa_logo.png", typeof(CardTypeLogoConverter).Assembly);
            }
            else if (valueLowercase.ToLower().Equals("americanexpress"))
            {
                return ImageSource.FromResource("JalneTo.Images.american_express_logo.png", typeof(CardTypeLogoConverter).Assembly);
            }
            else if (valueLowercase.ToLower().Equals("mastercard"))
            {
                return ImageSource.FromResource("JalneTo.Images.mastercard_logo.png", typeof(CardTypeLogoConverter).Assembly);
            }
            // Any other card name, such as "Discover", gets no logo.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
