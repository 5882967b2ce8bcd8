/*
 * Newtonsoft.Json request model for adding an account by number, entity id and conf id, with a
 * last or business name and paperless and take-over flags.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class AddAccount 
    {
        [JsonProperty("account_number")]
        public string AccountNumber { get; set; }

        [JsonProperty("entity_id")]
        public long EntityId { get; set; }

        [JsonProperty("conf_id")]
        public int ConfId { get; set; }

        [JsonProperty("last_or_business_name")]
        public string LastOrBusinessName { get; set; }

        [JsonProperty("paperless")]
        public bool PaperLess { get; set; }

        [JsonProperty("take_over")]
        public bool TakeOver { get; set; }

        /// <summary>
        /// Kept as a string, so no numeric parsing or rounding happens in this model.
        /// </summary>
        [JsonProperty("amount_due")]
        public string AmountDue { get; set; }
    }
}
