/*
 * Describes one scheduled payment tied to a wallet by entity name, date, decimal amount and
 * account.
 */
namespace JalneTo.Service.Models.Wallet
{
    using System;

    using Newtonsoft.Json;

    public class AssociateScheduledPayment
    {
        [JsonProperty("entity_name")]
        public string Entity_Name { get; set; }

        [JsonProperty("scheduled_date")]
        public DateTime Scheduled_Date { get; set; }

        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        /// <summary>
        /// The key is "account_num", not the "account_number" used by sibling types.
        /// </summary>
        [JsonProperty("account_num")]
        public string Account_Number { get; set; }
    }
}
