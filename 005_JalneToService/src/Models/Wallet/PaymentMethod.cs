/*
 * Carries a complete payment method under snake_case keys. It holds the cardholder, card number,
 * expiry and cvv, bank account type, routing and account numbers, a business flag, billing info,
 * an optional entity id and cryptogram data, all in one shape.
 */
namespace JalneTo.Service.Models.Wallet
{
    using System;

    using Newtonsoft.Json;

    public class PaymentMethod
    {
        [JsonProperty("wallet_id")]
        public long WalletId { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("billing_info")]
        public BillingInfo BillingInfo { get; set; }

        [JsonProperty("cardholder_name")]
        public string CardholderName { get; set; }

        /// <summary>
        /// Holds the full card number string, not the last-four summary used by the other types.
        /// </summary>
        [JsonProperty("card_number")]
        public string CardNumber { get; set; }

        [JsonProperty("exp_month")]
        public int ExpMonth { get; set; }

        [JsonProperty("exp_year")]
        public int ExpYear { get; set; }

        [JsonProperty("bank_account_type")]
        public string AccountType { get; set; }

        [JsonProperty("business")]
        public bool Business { get; set; }

        [JsonProperty("bank_routing_number")]
        public string RoutingNumber { get; set; }

        [JsonProperty("bank_account_number")]
        public string AccountNumber { get; set; }

        /// <summary>
        /// Nullable, so a missing or null entity_id stays null instead of 0.
        /// </summary>
        [JsonProperty("entity_id")]
        public long? EntityId { get; set; }

        [JsonProperty("cvv")]
        public string CVV { get; set; }

        /// <summary>
        /// The property name itself is the snake_case key.
        /// </summary>
        [JsonProperty("cryptogram_data")]
        public string cryptogram_data { get; set; }
    }
}
