namespace JalneTo.Service.Models.Wallet
{
    using System.Collections.Generic;

    using Newtonsoft.Json;

    /// <summary>
    /// Detail of one saved payment method; card and bank fields share one type.
    /// </summary>
    public class PayMethodResponse
    {
        [JsonProperty("wallet_id")]
        public long WalletId { get; set; }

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

        /// <summary>
        /// Null for bank accounts.
        /// </summary>
        [JsonProperty("expiration_month")]
        public int? ExpirationMonth { get; set; }

        [JsonProperty("expiration_year")]
        public int? ExpirationYear { get; set; }

        [JsonProperty("card_type")]
        public string CardType { get; set; }

        [JsonProperty("owner_name")]
        public string OwnerName { get; set; }

        [JsonProperty("last_four")]
        public string LastFour { get; set; }

        [JsonProperty("billing_info")]
        public BillingInfo BillingInfo { get; set; }

        [JsonProperty("wallet_name")]
        public string WalletName { get; set; }

        /// <summary>
        /// True when the billing info is the account's default.
        /// </summary>
        [JsonProperty("default_billing")]
        public bool DefaultBilling { get; set; }

        /// <summary>
        /// Interface-typed lists; Json.NET fills them with List instances.
        /// </summary>
        [JsonProperty("assoc_auto_pays")]
        public IEnumerable<AssociateAutopay> AssociateAutopays { get; set; }

        [JsonProperty("assoc_pay_by_text")]
        public IEnumerable<AssociatePayByText> AssociatePayByTexts { get; set; }

        [JsonProperty("assoc_scheduled_payments")]
        public IEnumerable<AssociateScheduledPayment> AssociateScheduledPayments { get; set; }
    }
}
