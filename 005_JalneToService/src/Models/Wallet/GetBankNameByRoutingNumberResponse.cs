namespace JalneTo.Service.Models.Wallet
{
    using Newtonsoft.Json;

    /// <summary>
    /// Result of looking up a bank from its routing number.
    /// </summary>
    public class GetBankNameByRoutingNumberResponse
    {
        [JsonProperty("institution")]
        public string Institution { get; set; }

        /// <summary>
        /// The property name Rout is mapped to routing_number.
        /// </summary>
        [JsonProperty("routing_number")]
        public string Rout { get; set; }

        [JsonProperty("is_new_rout")]
        public bool Is_new_rout { get; set; }
    }
}
