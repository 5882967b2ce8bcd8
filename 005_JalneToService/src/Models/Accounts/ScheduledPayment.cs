/*
 * JSON shape for one scheduled payment, mapped from snake_case keys with Newtonsoft attributes.
 * Amounts are doubles and ids are longs, except WalletId, which is a string. The order date is
 * parsed into a DateTime.
 */
using Newtonsoft.Json;
using System;

namespace JalneTo.Service.Models.Accounts
{
    public class ScheduledPayment
    {
        /// <summary>
        /// Newtonsoft parses the JSON date into a DateTime; a missing order_date leaves
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("order_date")]
        public DateTime OrderDate { get; set; }

        [JsonProperty("confirmation_num")]
        public long ConfirmationNumber { get; set; }

        [JsonProperty("account_num")]
        public string AccountNumber { get; set; }

        [JsonProperty("entity_id")]
        public long EntityId { get; set; }

        [JsonProperty("total_amount")]
        public double TotalAmount { get; set; }

        [JsonProperty("entity_name")]
        public string EntityName { get; set; }

        /// <summary>
        /// Kept as a string here, while the wallet requests send wallet ids as long, so callers
        /// comparing them must convert.
        /// </summary>
        [JsonProperty("wallet_id")]
        public string WalletId { get; set; }

        [JsonProperty("wallet_name")]
        public string WalletName { get; set; }

        [JsonProperty("payment_type")]
        public string PaymentType { get; set; }

        [JsonProperty("conf_id")]
        public long ConfId { get; set; }

        /// <summary>
        /// Amounts are doubles, so sums of them can show binary rounding, for example 0.1 plus 0.2
        /// is not exactly 0.3.
        /// </summary>
        [JsonProperty("total_to_account")]
        public double TotalTo_Account { get; set; }

        [JsonProperty("total_plus_fees")]
        public double TotalPlusFees { get; set; }

        [JsonProperty("bill_fname")]
        public string BillFirstName { get; set; }

        [JsonProperty("bill_lname")]
        public string BillLatName { get; set; }

        [JsonProperty("label")]
        public string Label { get; set; }
    }
}
