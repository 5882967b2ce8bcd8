/*
 * Autopay record that Newtonsoft.Json maps between snake_case keys and these properties: the
 * account and entity it covers, two wallet ids, pay and maximum amounts, three scheduling numbers,
 * five notification flags, two emails, an end date and an active flag. Nothing here checks that
 * the amounts or day counts fit together.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.AutoPay {
    using System;

    public class Autopay
    {
        /// <summary>
        /// The only nullable id in this class, so an absent autopay_id stays null rather than 0.
        /// </summary>
        [JsonProperty("autopay_id")]
        public long? AutopayId { get; set; }

        [JsonProperty("primary_wallet_id")]
        public long PrimaryWalletId { get; set; }

        [JsonProperty("secondary_wallet_id")]
        public long SecondaryWalletId { get; set; }

        [JsonProperty("account_number")]
        public string AccountNumber { get; set; }

        [JsonProperty("entity_id")]
        public long EntityId { get; set; }

        [JsonProperty("conf_id")]
        public int ConfId { get; set; }

        [JsonProperty("pay_amount")]
        public double PayAmount { get; set; }

        [JsonProperty("max_pay_amount")]
        public double MaxPayAmount { get; set; }

        [JsonProperty("days_before_due_date")]
        public int DaysBeforeDueDate { get; set; }

        [JsonProperty("run_period")]
        public int RunPeriod { get; set; }

        [JsonProperty("day_of_month")]
        public int DayOfMonth { get; set; }

        /// <summary>
        /// Each notify flag is a plain bool, so a missing key reads as false.
        /// </summary>
        [JsonProperty("notify_schedule")]
        public bool NotifySchedule { get; set; }

        [JsonProperty("notify_payment")]
        public bool NotifyPayment { get; set; }

        [JsonProperty("notify_payment_error")]
        public bool NotifyPaymentError { get; set; }

        [JsonProperty("notify_disable")]
        public bool NotifyDisable { get; set; }

        [JsonProperty("notify_enable")]
        public bool NotifyEnable { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("email2")]
        public string Email2 { get; set; }

        /// <summary>
        /// Nullable, so an absent end_date stays null; the JSON key comes from the attribute, not
        /// from the underscored property name.
        /// </summary>
        [JsonProperty("end_date")]
        public DateTime? End_Date { get; set; }

        [JsonProperty("active")]
        public bool Active { get; set; }
    }
}
