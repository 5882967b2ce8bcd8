/*
 * Holds what the card scanner reports about one card as plain settable properties, with no checks
 * and no derived values.
 */
namespace JalneTo.Contracts
{
    /// <summary>
    /// A card read by the platform card scanner.
    /// </summary>
    public class CardInfo
    {
        public string CardholderName { get; set; }
        public string CardNumber { get; set; }
        public string CardType { get; set; }
        public string Cvv { get; set; }
        public int ExpiryMonth { get; set; }
        public int ExpiryYear { get; set; }
        public string FormattedCardNumber { get; set; }
        /// <summary>
        /// Set by whoever fills the card; nothing here computes it from ExpiryMonth and ExpiryYear.
        /// </summary>
        public bool IsExpiryValid { get; set; }
        public string LastFourDigitsOfCardNumber { get; set; }
        public string PostalCode { get; set; }
    }
}
