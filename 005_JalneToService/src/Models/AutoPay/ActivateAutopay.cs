/*
 * Five-field payload that Newtonsoft.Json maps to the snake_case keys shown; absent keys leave the
 * numbers at 0 and AccountNumber null, since nothing here sets defaults.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.AutoPay {
    public class ActivateAutopay
    {
        [JsonProperty("account_number")]
        public string AccountNumber { get; set; }

        [JsonProperty("pay_before_days")]
        public int PayBeforeDays { get; set; }

        [JsonProperty("wallet_id")]
        public long WalletId { get; set; }

        [JsonProperty("conf_id")]
        public int ConfId { get; set; }

        [JsonProperty("entity_id")]
        public long EntityId { get; set; }
    }
}
