/*
 * Adds amounts, a chosen wallet id and an optional scheduled date to the same entity_id, conf_id
 * and account number key that BuildCart uses.
 */
namespace JalneTo.Service.Models.Payment
{
    using System;

    using Newtonsoft.Json;

    public class CheckoutCart
    {
        /// <summary>
        /// TotalAmount and Amount are separate keys, and neither is computed from the other here.
        /// </summary>
        [JsonProperty("total_amount")]
        public double TotalAmount { get; set; }

        [JsonProperty("entity_id")]
        public long EntityId { get; set; }

        [JsonProperty("conf_id")]
        public int ConfId { get; set; }

        [JsonProperty("account_number")]
        public string AccountNumber { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }

        [JsonProperty("wallet_id")]
        public long WalletId { get; set; }

        /// <summary>
        /// Nullable, so a missing or null value stays null instead of becoming DateTime.MinValue.
        /// </summary>
        [JsonProperty("Scheduled_Date")]
        public System.DateTime? Scheduled_Date { get; set; }
    }
}
