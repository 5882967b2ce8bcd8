/*
 * Summarizes a stored bank account by wallet id, owner, last four, bank name, account type,
 * account and routing numbers, and a business flag; PaymentMethods holds these under "eft".
 */
namespace JalneTo.Service.Models.Wallet
{
    using Newtonsoft.Json;

    public class Eft
    {
        [JsonProperty("wallet_id")]
        public long WalletId { get; set; }

        [JsonProperty("owner_name")]
        public string OwnerName { get; set; }

        [JsonProperty("last_four")]
        public string LastFour { get; set; }

        [JsonProperty("bank_name")]
        public string BankName { get; set; }

        [JsonProperty("account_type")]
        public string AccountType { get; set; }

        [JsonProperty("account_number")]
        public string AccountNumber { get; set; }

        [JsonProperty("routing_number")]
        public string RoutingNumber { get; set; }

        /// <summary>
        /// An absent key and an explicit false read the same.
        /// </summary>
        [JsonProperty("business")]
        public bool Business { get; set; }
    }
}
