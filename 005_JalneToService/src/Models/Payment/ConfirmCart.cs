/*
 * Cart input of entity, conf id, account number, amount and wallet; a missing key leaves the
 * numbers at 0 and AccountNumber null.
 */
using Newtonsoft.Json;
namespace JalneTo.Service.Models.Payment {

    public class ConfirmCart
    {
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
    }
}
