/*
 * Reads one wallet record with the same keys as Wallet, but pins each key with an attribute. It
 * reads card expiry as plain ints and types the bank fields as object. Address and
 * BillingInformation nest the billing details, and Wallet and GetWalletListResponse also use
 * BillingInformation. NSData is an internal type with no members.
 */
using System;
using System.Collections.Generic;

namespace JalneTo.Service.Models.Wallet
{
    /// <summary>
    /// Each attribute key equals its property name, so the wire key stays fixed if the property is
    /// renamed.
    /// </summary>
    public class Address
    {
        [Newtonsoft.Json.JsonProperty("address")]
        public string address { get; set; }
        [Newtonsoft.Json.JsonProperty("city")]
        public string city { get; set; }
        [Newtonsoft.Json.JsonProperty("state")]
        public string state { get; set; }
        [Newtonsoft.Json.JsonProperty("zip")]
        public string zip { get; set; }
    }

    public class BillingInformation
    {
        [Newtonsoft.Json.JsonProperty("first_name")]
        public string first_name { get; set; }

        [Newtonsoft.Json.JsonProperty("last_name")]
        public string last_name { get; set; }

        /// <summary>
        /// Typed object: a null stays null, and a string or nested value arrives as a raw token.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("business_name")]
        public object business_name { get; set; }

        [Newtonsoft.Json.JsonProperty("address")]
        public Address address { get; set; }

        [Newtonsoft.Json.JsonProperty("phone")]
        public string phone { get; set; }

        [Newtonsoft.Json.JsonProperty("email")]
        public string email { get; set; }
    }

    public class GooglePayResponse
    {
        /// <summary>
        /// A long here, while Wallet reads this key as a string.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("wallet_id")]
        public long wallet_id { get; set; }

        [Newtonsoft.Json.JsonProperty("pay_method_id")]
        public int pay_method_id { get; set; }

        [Newtonsoft.Json.JsonProperty("business")]
        public bool business { get; set; }

        [Newtonsoft.Json.JsonProperty("wallet_type")]
        public string wallet_type { get; set; }

        [Newtonsoft.Json.JsonProperty("wallet_name")]
        public string wallet_name { get; set; }

        [Newtonsoft.Json.JsonProperty("type")]
        public string type { get; set; }

        [Newtonsoft.Json.JsonProperty("icon_url")]
        public string icon_url { get; set; }

        [Newtonsoft.Json.JsonProperty("first_six")]
        public string first_six { get; set; }

        [Newtonsoft.Json.JsonProperty("last_four")]
        public string last_four { get; set; }

        /// <summary>
        /// Plain int: a JSON null fails deserialization, where Wallet's Nullable&lt;int&gt; accepts
        /// it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("exp_month")]
        public int exp_month { get; set; }

        [Newtonsoft.Json.JsonProperty("exp_year")]
        public int exp_year { get; set; }

        [Newtonsoft.Json.JsonProperty("cardholder_name")]
        public string cardholder_name { get; set; }

        [Newtonsoft.Json.JsonProperty("expired")]
        public bool expired { get; set; }

        [Newtonsoft.Json.JsonProperty("expiring")]
        public bool expiring { get; set; }

        /// <summary>
        /// Typed object, so null, a string or any other JSON value deserializes without a type
        /// check.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("bank_account_type")]
        public object bank_account_type { get; set; }

        [Newtonsoft.Json.JsonProperty("bank_routing_number")]
        public object bank_routing_number { get; set; }

        [Newtonsoft.Json.JsonProperty("bank_name")]
        public object bank_name { get; set; }

        [Newtonsoft.Json.JsonProperty("billing_information")]
        public BillingInformation billing_information { get; set; }

        /// <summary>
        /// List entries stay untyped JSON tokens.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("assoc_auto_pays")]
        public List<object> assoc_auto_pays { get; set; }

        [Newtonsoft.Json.JsonProperty("assoc_pay_by_text")]
        public List<object> assoc_pay_by_text { get; set; }

        [Newtonsoft.Json.JsonProperty("assoc_scheduled_payments")]
        public List<object> assoc_scheduled_payments { get; set; }

        /// <summary>
        /// A missing key leaves DateTime.MinValue.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("date_added")]
        public DateTime date_added { get; set; }
    }

    /// <summary>
    /// Internal, so visible only inside this assembly.
    /// </summary>
    internal class NSData
    {
    }
}
