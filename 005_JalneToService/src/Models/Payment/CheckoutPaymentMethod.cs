/*
 * Describes the payment method used at checkout in one flat shape. Card fields (expiry and card
 * type) and bank fields (bank name, account type, account and routing numbers) sit side by side
 * with billing details, and this type does not decide which set is filled.
 */
namespace JalneTo.Service.Models.Payment
{
    using Newtonsoft.Json;

    using JalneTo.Service.Models.Wallet;

    public class CheckoutPaymentMethod
    {
        /// <summary>
        /// Non-nullable ints: a missing key leaves 0, but a JSON null fails Newtonsoft
        /// deserialization.
        /// </summary>
        [JsonProperty("expiration_month")]
        public int ExpirationMonth { get; set; }

        [JsonProperty("expiration_year")]
        public int ExpirationYear { get; set; }

        [JsonProperty("card_type")]
        public string CardType { get; set; }

        [JsonProperty("wallet_id")]
        public long WalletId { get; set; }

        [JsonProperty("owner_name")]
        public string OwnerName { get; set; }

        [JsonProperty("last_four")]
        public string LastFour { get; set; }

        /// <summary>
        /// BillingInfo comes from the Wallet namespace imported above.
        /// </summary>
        [JsonProperty("billing_info")]
        public BillingInfo BillingInfo { get; set; }

        /// <summary>
        /// Nullable, so an absent or null value reads as null and stays distinct from false.
        /// </summary>
        [JsonProperty("default_billing")]
        public bool? DefaultBilling { get; set; }

        [JsonProperty("wallet_name")]
        public string WalletName { get; set; }

        [JsonProperty("bank_name")]
        public string BankName { get; set; }

        [JsonProperty("account_type")]
        public string AccountType { get; set; }

        [JsonProperty("account_number")]
        public string AccountNumber { get; set; }

        [JsonProperty("routing_number")]
        public string RoutingNumber { get; set; }

        [JsonProperty("business")]
        public bool Business { get; set; }
    }
}
