/*
 * Newtonsoft.Json model of one account row: ebill id, decimal amount due, service address, and
 * take-over and paperless flags.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class AccountsWithPayers
    {
        [JsonProperty("ebill_id")]
        public long EbillId { get; set; }
        /// <summary>
        /// Declared as decimal here, while AddAccount sends amount_due as a string.
        /// </summary>
        [JsonProperty("amount_due")]
        public decimal AmountDue { get; set; }
        [JsonProperty("service_address")]
        public string ServiceAddress { get; set; }
        [JsonProperty("take_over")]
        public bool TakeOver { get; set; }
        [JsonProperty("paperless")]
        public bool Paperless { get; set; }
    }
}
