/*
 * Reads an amount, whether it can be edited, a fee disclosure, and whether Apple Pay and Google
 * Pay are offered, all from one JSON object.
 */
namespace JalneTo.Service.Models.Payment
{
    using Newtonsoft.Json;

    public class BuildCartResponse
    {
        /// <summary>
        /// A decimal keeps a base-ten amount exact, so 12.34 round-trips unchanged.
        /// </summary>
        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        [JsonProperty("can_edit_amount")]
        public bool CanEditAmount { get; set; }

        [JsonProperty("fee_disclosure")]
        public FeeDisclosure FeeDisclosure { get; set; }

        [JsonProperty("is_applepay_available")]
        public bool Is_Applepay_Available { get; set; }

        [JsonProperty("is_googlepay_available")]
        public bool Is_GooglePay_Available { get; set; }
    }
}
