/*
 * Newtonsoft.Json model identifying an account by entity id, conf id and account number, together
 * with a primary wallet id; all ids are long.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class AccountTakeOver
    {
        [JsonProperty("entity_id")]
        public long EntityId { get; set; }
        [JsonProperty("conf_id")]
        public long ConfId { get; set; }
        [JsonProperty("account_number")]
        public string AccountNumber { get; set; }
        [JsonProperty("primary_wallet_id")]
        public long PrimaryWalletId { get; set; }
    }
}
