/*
 * JSON shape for the result of locating an account, mapped from snake_case keys: payer flags,
 * paperless and due-upon-receipt settings, and nested account details.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class LocateAccount
    {
        [JsonProperty("is_payer")]
        public bool IsPayer { get; set; }

        [JsonProperty("other_payers")]
        public bool OtherPayers { get; set; }

        /// <summary>
        /// Nested object, so it is null when the JSON omits account_details.
        /// </summary>
        [JsonProperty("account_details")]
        public AccountDetails AccountDetails { get; set; }

        [JsonProperty("allows_paperless")]
        public bool AllowsPaperless { get; set; }

        [JsonProperty("is_entity_due_upon_receipt")]
        public bool IsEntityDueUponReceipt { get; set; }
    }
}
