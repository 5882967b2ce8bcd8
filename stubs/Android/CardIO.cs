// Stands in for Card.IO: the card scanner activity and the card it reads (TestPhone.CardToScan).
using System;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.OS;

namespace Card.IO
{
    public class CardIOActivity : Activity
    {
        public const string ExtraRequireExpiry = "io.card.payment.requireExpiry";
        public const string ExtraRequireCvv = "io.card.payment.requireCVV";
        public const string ExtraRequirePostalCode = "io.card.payment.requirePostalCode";
        public const string ExtraHideCardioLogo = "io.card.payment.hideLogo";
        public const string ExtraScanResult = "io.card.payment.scanResult";

        /// <summary>
        /// The scan: the card in front of the camera is returned; with none, the user backs out.
        /// </summary>
        internal static void Scan()
        {
            // The scan is simulated: the card placed in TestPhone.CardToScan is returned at once,
            // with no camera view, whereas card.io opens the camera and waits for the user to hold
            // a card up or back out.
            var card = TestPhone.CardToScan;
            if (card == null)
                TestPhone.FinishStartedActivity(Result.Canceled, null);
            else
                TestPhone.FinishStartedActivity(Result.Ok, new Intent().PutExtra(ExtraScanResult, card));
        }
    }

    public class CreditCard : Java.Lang.Object, IParcelable
    {
        public string CardNumber { get; set; }
        public int ExpiryMonth { get; set; }
        public int ExpiryYear { get; set; }
        public string Cvv { get; set; }
        public string PostalCode { get; set; }
        public string CardholderName { get; set; }

        public CardType CardType => CardType.FromCardNumber(CardNumber);

        public string LastFourDigitsOfCardNumber => CardNumber?.Length >= 4 ? CardNumber[^4..] : "";

        /// <summary>
        /// The number in the groups printed on the card: 4-6-5 for American Express, fours otherwise.
        /// </summary>
        public string FormattedCardNumber
        {
            get
            {
                if (CardNumber == null)
                    return null;
                var groups = CardType.Name == "AmEx" && CardNumber.Length == 15 ? new[] { 4, 6, 5 } : Enumerable.Repeat(4, (CardNumber.Length + 3) / 4).ToArray();
                var start = 0;
                return string.Join(" ", groups.Select(length =>
                {
                    var group = CardNumber.Substring(start, Math.Min(length, CardNumber.Length - start));
                    start += length;
                    return group;
                }));
            }
        }

        /// <summary>
        /// A real month, not past, and at most 15 years ahead.
        /// </summary>
        public bool IsExpiryValid
        {
            get
            {
                var today = DateTime.Today;
                return ExpiryMonth is >= 1 and <= 12 && ExpiryYear < today.Year + 15
                    && (ExpiryYear > today.Year || ExpiryYear == today.Year && ExpiryMonth >= today.Month);
            }
        }
    }

    public sealed class CardType : Java.Lang.Object
    {
        // Issuer number ranges, compared on the same count of leading digits.
        static readonly (string Low, string High, string Name)[] Ranges =
        {
            ("34", "34", "AmEx"), ("37", "37", "AmEx"),
            ("300", "305", "DinersClub"), ("36", "36", "DinersClub"), ("38", "39", "DinersClub"),
            ("6011", "6011", "Discover"), ("644", "649", "Discover"), ("65", "65", "Discover"),
            ("3528", "3589", "JCB"),
            ("51", "55", "MasterCard"), ("2221", "2720", "MasterCard"),
            ("4", "4", "Visa")
        };

        CardType(string name) => Name = name;

        public string Name { get; }

        internal static CardType FromCardNumber(string number)
        {
            var match = Ranges.FirstOrDefault(range => number?.Length >= range.Low.Length
                && string.CompareOrdinal(number[..range.Low.Length], range.Low) >= 0
                && string.CompareOrdinal(number[..range.Low.Length], range.High) <= 0);
            return new CardType(match.Name ?? "Unknown");
        }
    }
}
