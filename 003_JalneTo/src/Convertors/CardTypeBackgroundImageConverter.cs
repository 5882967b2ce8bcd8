/*
 * Chooses a card background image for a CardTypes value: five named card types each map to their
 * own embedded PNG, any other value falls to a generic background, and null gives null. The
 * constants hold the resource names, and every lookup uses this converter's assembly. ConvertBack
 * throws, so it only serves one-way bindings.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using JalneTo.Logic.Models.Payment;

namespace JalneTo.Convertors
{
    public class CardTypeBackgroundImageConverter : IValueConverter
    {
        /// <summary>
        /// Each constant must match an embedded resource name in this assembly exactly, or the
        /// lookup finds no image.
        /// </summary>
        private const string VISA_BACKGROUND = "JalneTo.Images.visa_background.png";
        private const string MASTERCARD_BACKGROUND = "JalneTo.Images.mastercard_background.png";
        private const string AMERICAN_EXPRESS_BACKGROUND = "JalneTo.Images.american_express_background.png";
        private const string JCB_BACKGROUND = "JalneTo.Images.jcb_background.png";
        private const string DICOVER_BACKGROUND = "JalneTo.Images.dicover_background.png";
        private const string OTHER_CARD_BACKGROUND = "JalneTo.Images.other_card_background.png";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {       

            if (value == null)
            {
                // Null gives no image at all, unlike an unknown card type, which still gets the
                // generic background.
                return null;
            }
            // The cast unboxes directly, so a value that is not a boxed CardTypes, such as a
            // string, throws InvalidCastException.
            CardTypes cardTypes = (CardTypes)value;

            if (cardTypes == CardTypes.Visa)
            {
                return ImageSource.FromResource(VISA_BACKGROUND, typeof(CardTypeBackgroundImageConverter).Assembly);
            }            
            else if (cardTypes == CardTypes.MasterCard)
            {
                return ImageSource.FromResource(MASTERCARD_BACKGROUND, typeof(CardTypeBackgroundImageConverter).Assembly);
            }
            else if (cardTypes == CardTypes.AmericanExpress)
            {
                return ImageSource.FromResource(AMERICAN_EXPRESS_BACKGROUND, typeof(CardTypeBackgroundImageConverter).Assembly);
            }
            else if (cardTypes == CardTypes.JCB)
            {
                return ImageSource.FromResource(JCB_BACKGROUND, typeof(CardTypeBackgroundImageConverter).Assembly);
            }
            else if (cardTypes == CardTypes.Discover)
            {
                return ImageSource.FromResource(DICOVER_BACKGROUND, typeof(CardTypeBackgroundImageConverter).Assembly);
            }
            else
            {
                // Any CardTypes value other than the five above, e.g. an enum member with no
                // branch here, lands in this branch and gets the generic background.
                return ImageSource.FromResource(OTHER_CARD_BACKGROUND, typeof(CardTypeBackgroundImageConverter).Assembly);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
