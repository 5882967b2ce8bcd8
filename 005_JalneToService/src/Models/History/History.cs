/*
 * One transaction history entry mapped by Newtonsoft.Json from snake_case keys.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.History {
    public class History
    {
        [JsonProperty("entity_name")]
        public string EntityName { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }

        /// <summary>
        /// Kept as text; no date parsing happens here, so the format is whatever the source sends.
        /// </summary>
        [JsonProperty("transaction_date")]
        public string TransactionDate { get; set; }

        [JsonProperty("pay_method")]
        public string PayMethod { get; set; }

        [JsonProperty("trans_num")]
        public string TransNum { get; set; }

        /// <summary>
        /// Nullable, so an absent confirmation_num stays null, while TransNum is a plain string.
        /// </summary>
        [JsonProperty("confirmation_num")]
        public long? ConfirmationNum { get; set; }

        [JsonProperty("trans_status")]
        public string TransStatus { get; set; }
    }
}
