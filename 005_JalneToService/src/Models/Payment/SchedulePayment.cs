/*
 * Scheduled payment request with order date, amounts, entity, conf id, account and wallet; nothing
 * here ties TotalAmount to Amount.
 */
using Newtonsoft.Json;
using System;
using JalneTo.Service.Models.Wallet;

namespace JalneTo.Service.Models.Payment {
    public class SchedulePayment
    {
        /// <summary>
        /// Nullable, so an absent order_date stays null.
        /// </summary>
        [JsonProperty("order_date")]
        public DateTime? OrderDate { get; set; }

        [JsonProperty("total_amount")]
        public double TotalAmount { get; set; }

        [JsonProperty("entity_id")]
        public long EntityId { get; set; }

        /// <summary>
        /// conf_id is a long here but an int in ConfirmCart.
        /// </summary>
        [JsonProperty("conf_id")]
        public long ConfId { get; set; }

        [JsonProperty("account_number")]
        public string AccountNumber { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }

        [JsonProperty("wallet_id")]
        public long WalletId { get; set; }
    }
}
