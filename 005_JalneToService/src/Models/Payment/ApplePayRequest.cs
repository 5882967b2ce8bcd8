/*
 * Carries four string fields of an Apple Pay token to and from JSON, each bound to the key named
 * in its attribute.
 */
namespace JalneTo.Service.Models.Payment
{
    public class ApplePayRequest
    {

        /// <summary>
        /// The key "Data" is capitalized, unlike the snake_case keys below.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Data")]
        public string Data { get; set; }

        [Newtonsoft.Json.JsonProperty("ephemeral_public_key")]
        public string EphemeralPublicKey { get; set; }

        [Newtonsoft.Json.JsonProperty("public_keyhash")]
        public string PublicKeyHash { get; set; }

        [Newtonsoft.Json.JsonProperty("transaction_id")]
        public string TransactionId { get; set; }

    }
}
