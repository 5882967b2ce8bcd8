/*
 * Newtonsoft.Json model for one account's bill view: identity (entity, conf id, account number),
 * amounts, dates, billing address, and lists of charges, payments, billing periods, meter readings
 * and graph data. It composes the other account models, so its JSON nests their shapes under the
 * keys shown. Amounts are double and dates are non-nullable DateTime, so absent values read as 0
 * and DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class AccountDetailsWithPayment
    {
        [JsonProperty("entity")]
        public AccountDetailsEntity Entity { get; set; }

        [JsonProperty("conf_id")]
        public int ConfId { get; set; }

        /// <summary>
        /// Bound to the bill_type key despite the ConfType name.
        /// </summary>
        [JsonProperty("bill_type")]
        public string ConfType { get; set; }

        [JsonProperty("account_number")]
        public string AccountNumber { get; set; }

        [JsonProperty("account_text")]
        public string AccountText { get; set; }

        [JsonProperty("balance")]
        public double Balance { get; set; }

        [JsonProperty("period_amt_due")]
        public double PeriodAmtDue { get; set; }

        [JsonProperty("due_date")]
        public DateTime DueDate { get; set; }

        [JsonProperty("billing_period_end")]
        public DateTime BillingPeriodEnd { get; set; }

        [JsonProperty("service_address")]
        public string ServiceAddress { get; set; }

        /// <summary>
        /// The lists have no initializer, so they stay null when their key is absent; code
        /// enumerating them must handle null as well as empty.
        /// </summary>
        [JsonProperty("charges")]
        public IList<Charge> Charges { get; set; }

        [JsonProperty("payments")]
        public IList<AccountPayment> Payments { get; set; }

        [JsonProperty("credit")]
        public double Credit { get; set; }

        [JsonProperty("billing_address")]
        public AccountDetailsBillingAddress BillingAddress { get; set; }

        [JsonProperty("prev_balance")]
        public double PrevBalance { get; set; }

        [JsonProperty("prev_payment_amt")]
        public double PrevPaymentAmount { get; set; }

        [JsonProperty("paperless")]
        public bool Paperless { get; set; }

        [JsonProperty("allowPaperless")]
        public bool AllowPaperless { get; set; }

        [JsonProperty("billing_period_detail")]
        public IList<AccountDetailBillingPeriodDetail> BillingPeriodDetail { get; set; }

        [JsonProperty("meter_readings")]
        public IList<AccountDetailMeterReading> MeterReadings { get; set; }

        [JsonProperty("graph_data")]
        public IList<AccountDetailsGraphData> GraphData { get; set; }

        [JsonProperty("past_due_balance")]
        public double PastDueBalance { get; set; }

        [JsonProperty("bill_date")]
        public DateTime BillDate { get; set; }

        /// <summary>
        /// A single BillingDetailsKeyValue label/value pair, not a collection, read from the
        /// statement_charges key.
        /// </summary>
        [JsonProperty("statement_charges")]
        public BillingDetailsKeyValue StatmentChanges { get; set; }
    }

    /// <summary>
    /// Both label and value are strings, so a number in Value stays text and is not parsed here.
    /// </summary>
    public class BillingDetailsKeyValue
    {
        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
