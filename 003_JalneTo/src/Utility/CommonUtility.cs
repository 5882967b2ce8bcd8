using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using JalneTo.JalneToStyles;
using JalneTo.Logic.Models.Common;
using JalneTo.Logic.Models.Payment;

namespace JalneTo.Utility
{
    /// <summary>
    /// Input checks and fixed lists shared by the view models.
    /// </summary>
    public static class CommonUtility
    {
        private static readonly string[] States =
        {
            "AL", "AK", "AZ", "AR", "CA", "CO", "CT", "DE", "DC", "FL", "GA", "HI", "ID", "IL", "IN", "IA", "KS",
            "KY", "LA", "ME", "MD", "MA", "MI", "MN", "MS", "MO", "MT", "NE", "NV", "NH", "NJ", "NM", "NY", "NC",
            "ND", "OH", "OK", "OR", "PA", "RI", "SC", "SD", "TN", "TX", "UT", "VT", "VA", "WA", "WV", "WI", "WY"
        };

        public static bool IsValidEmail(string email)
        {
            return !string.IsNullOrWhiteSpace(email) && Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        /// <summary>
        /// Ten digits, written plain or as (xxx) xxx-xxxx, xxx-xxx-xxxx or xxx.xxx.xxxx.
        /// </summary>
        public static bool IsValidPhoneNumber(string phoneNumber)
        {
            return !string.IsNullOrWhiteSpace(phoneNumber) && Regex.IsMatch(phoneNumber.Trim(), @"^\(?([0-9]{3})\)?[-. ]?([0-9]{3})[-. ]?([0-9]{4})$");
        }

        /// <summary>
        /// Luhn check of 12 to 19 digits; spaces and dashes are ignored.
        /// </summary>
        public static bool ValidateCreditCard(string cardNumber)
        {
            string digits = Regex.Replace(cardNumber ?? string.Empty, @"[\s-]", "");
            if (!Regex.IsMatch(digits, @"^[0-9]{12,19}$"))
                return false;

            int sum = 0;
            for (int i = 0; i < digits.Length; i++)
            {
                int digit = digits[digits.Length - 1 - i] - '0';
                if (i % 2 == 1)
                    digit = digit * 2 > 9 ? digit * 2 - 9 : digit * 2;
                sum += digit;
            }
            return sum % 10 == 0;
        }

        /// <summary>
        /// The card brand from the number's prefix, or null when no brand matches.
        /// </summary>
        public static CardTypes? GetCardTypeFromNumber(string cardNumber)
        {
            string digits = Regex.Replace(cardNumber ?? string.Empty, @"[\s-]", "");
            if (Regex.IsMatch(digits, @"^4"))
                return CardTypes.Visa;
            if (Regex.IsMatch(digits, @"^(5[1-5]|2[2-7])"))
                return CardTypes.MasterCard;
            if (Regex.IsMatch(digits, @"^3[47]"))
                return CardTypes.AmericanExpress;
            if (Regex.IsMatch(digits, @"^35"))
                return CardTypes.JCB;
            if (Regex.IsMatch(digits, @"^(6011|65|64[4-9])"))
                return CardTypes.Discover;
            return null;
        }

        public static IEnumerable<StateModel> ListOfStates()
        {
            return States.Select(state => new StateModel { Abbreviations = state });
        }

        /// <summary>
        /// Logo size in device units, larger when the tablet style is in use.
        /// </summary>
        public static Size GetLogoSize()
        {
            return JalneToAppStyle.IsTab ? new Size(300, 150) : new Size(200, 100);
        }
    }
}
