/*
 * Pairs a wallet id with an optional replacement wallet id, and separately wraps a routing number
 * for a bank-name request.
 */
namespace JalneTo.Service.Models.Wallet
{
    using Newtonsoft.Json;

    public class WalletModel
    {
        [JsonProperty("walletId")]
        public long WalletId { get; set; }

        /// <summary>
        /// Null when the key is absent or null.
        /// </summary>
        [JsonProperty("replaceWithWalletId")]
        public long? ReplaceWithWalletId { get; set; }
    }

    public class BankNameByRoutingNumberRequest
    {
        /// <summary>
        /// No attribute, so the key is "RoutingNumber".
        /// </summary>
        public string RoutingNumber { get; set; }
    }
}
