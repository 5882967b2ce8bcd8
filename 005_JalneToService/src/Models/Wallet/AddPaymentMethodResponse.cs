/*
 * Reads a success flag, a wallet id, and an owner, last-four and card-type summary from one JSON
 * object.
 */
namespace JalneTo.Service.Models.Wallet
{
    using Newtonsoft.Json;

    public class AddPaymentMethodResponse
    {
        [JsonProperty("success")]
        public bool Success { get; set; }

        [JsonProperty("wallet_id")]
        public long WalletId { get; set; }

        [JsonProperty("owner_name")]
        public string OwnerName { get; set; }

        [JsonProperty("last_four")]
        public string LastFour { get; set; }


        /// <summary>
        /// Nullable month and year accept a JSON null, which the non-nullable ints in Card would
        /// reject.
        /// </summary>
        [JsonProperty("expiration_month")]
        public int? ExpirationMonth { get; set; }

        [JsonProperty("expiration_year")]
        public int? ExpirationYear { get; set; }

        [JsonProperty("card_type")]
        public string CardType { get; set; }

    }
}
