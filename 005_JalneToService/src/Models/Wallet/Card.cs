/*
 * Summarizes a stored card by wallet id, owner, last four digits, expiry and card type;
 * PaymentMethods holds a list of these.
 */
namespace JalneTo.Service.Models.Wallet
{
    using Newtonsoft.Json;

    public class Card
    {
        [JsonProperty("wallet_id")]
        public long WalletId { get; set; }

        [JsonProperty("owner_name")]
        public string OwnerName { get; set; }

        [JsonProperty("last_four")]
        public string LastFour { get; set; }

        /// <summary>
        /// Non-nullable: a missing key gives 0, and a JSON null fails deserialization.
        /// </summary>
        [JsonProperty("expiration_month")]
        public int ExpirationMonth { get; set; }

        [JsonProperty("expiration_year")]
        public int ExpirationYear { get; set; }

        [JsonProperty("card_type")]
        public string CardType { get; set; }
    }
}
