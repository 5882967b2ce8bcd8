/*
 * Defines Wallet and GetWalletListResponse with identical members, so one JSON wallet object
 * deserializes into either, plus AssocAutoPay for each wallet's auto-pay links. Card and bank
 * fields share one flat shape, and billing details nest in BillingInformation. No attributes are
 * applied, so every key equals its property name.
 */
using System;
using System.Collections.Generic;

namespace JalneTo.Service.Models.Wallet
{
    /// <summary>
    /// Property names are the wire keys, so renaming one changes the JSON format.
    /// </summary>
    public class Wallet
    {
        /// <summary>
        /// A string here while other wallet types use long; Newtonsoft turns a numeric value such
        /// as 42 into "42".
        /// </summary>
        public string wallet_id { get; set; }
        public long pay_method_id { get; set; }
        public bool business { get; set; }
        public string wallet_type { get; set; }
        public string wallet_name { get; set; }
        public string type { get; set; }
        public string icon_url { get; set; }
        public string first_six { get; set; }
        public string last_four { get; set; }
        /// <summary>
        /// Nullable&lt;int&gt; lets an entry with a null expiry deserialize without failing.
        /// </summary>
        public Nullable<int> exp_month { get; set; }
        public Nullable<int> exp_year { get; set; }
        public string cardholder_name { get; set; }
        public bool expired { get; set; }
        public bool expiring { get; set; }
        public string bank_account_type { get; set; }
        public string bank_routing_number { get; set; }
        public string bank_name { get; set; }
        /// <summary>
        /// Uses BillingInformation with lowercase members, not the BillingInfo used by
        /// GetWalletresponse.
        /// </summary>
        public BillingInformation billing_information { get; set; }
        public List<AssocAutoPay> assoc_auto_pays { get; set; }
        /// <summary>
        /// Each entry stays an untyped JSON token that callers must convert themselves.
        /// </summary>
        public List<object> assoc_pay_by_text { get; set; }
        public List<object> assoc_scheduled_payments { get; set; }
        /// <summary>
        /// Non-nullable: a JSON null fails, and a missing key leaves DateTime.MinValue.
        /// </summary>
        public DateTime date_added { get; set; }
    }
    /// <summary>
    /// Repeats Wallet's members as a separate type, so a change to one is not reflected in the
    /// other.
    /// </summary>
    public class GetWalletListResponse
    {
        public string wallet_id { get; set; }
        public long pay_method_id { get; set; }
        public bool business { get; set; }
        public string wallet_type { get; set; }
        public string wallet_name { get; set; }
        public string type { get; set; }
        public string icon_url { get; set; }
        public string first_six { get; set; }
        public string last_four { get; set; }
        public Nullable<int> exp_month { get; set; }
        public Nullable<int> exp_year { get; set; }
        public string cardholder_name { get; set; }
        public bool expired { get; set; }
        public bool expiring { get; set; }
        public string bank_account_type { get; set; }
        public string bank_routing_number { get; set; }
        public string bank_name { get; set; }
        public BillingInformation billing_information { get; set; }
        public List<AssocAutoPay> assoc_auto_pays { get; set; }
        public List<object> assoc_pay_by_text { get; set; }
        public List<object> assoc_scheduled_payments { get; set; }
        public DateTime date_added { get; set; }
    }

    public class AssocAutoPay
    {
        public bool is_primary_payment_method { get; set; }
        /// <summary>
        /// A string here, while AssociateAutopay reads the same key as a long.
        /// </summary>
        public string ap_master_id { get; set; }
        public string account_number { get; set; }
        public string payment_type { get; set; }
        public string entity_name { get; set; }
        public long entity_id { get; set; }
        public long conf_id { get; set; }
        public bool is_account_blacklisted { get; set; }
    }
}
