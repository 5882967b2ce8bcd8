/*
 * Listing row for one account's autopay state, mapped by Newtonsoft.Json from snake_case keys; it
 * nests a FeeDisclosure from the Payment models and mixes nullable and plain fields.
 */
using Newtonsoft.Json;
using System;
using JalneTo.Service.Models.Payment;

namespace JalneTo.Service.Models.AutoPay {
    public class AutopayListing
    {
        [JsonProperty("account_number")]
        public string AccountNumber { get; set; }

        [JsonProperty("account_type")]
        public string AccountType { get; set; }

        [JsonProperty("entity_name")]
        public string EntityName { get; set; }

        [JsonProperty("entity_id")]
        public long EntityId { get; set; }

        [JsonProperty("conf_id")]
        public int ConfId { get; set; }

         [JsonProperty("is_active")]
        public Boolean IsActive { get; set; }

        /// <summary>
        /// Nullable, so a row with no ap_master_id keeps null instead of 0.
        /// </summary>
        [JsonProperty("ap_master_id")]
        public long? ApMasterId { get; set; }

        [JsonProperty("run_date")]
        public DateTime? RunDate { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }

        [JsonProperty("primary_payment")]
        public string PrimaryPayment { get; set; }

        /// <summary>
        /// Nullable bool that is null when is_controller is absent, unlike IsEntityDueUponReceipt,
        /// which falls back to false.
        /// </summary>
        [JsonProperty("is_controller")]
        public bool? IsController { get; set; }

        [JsonProperty("is_entity_due_upon_receipt")]
        public bool IsEntityDueUponReceipt { get; set; }

        [JsonProperty("fee_disclosure")]
        public FeeDisclosure FeeDisclosure { get; set; }

        /// <summary>
        /// The underscored C# name is independent of the key, which the attribute fixes as
        /// inactive_reason.
        /// </summary>
        [JsonProperty("inactive_reason")]
        public string Inactive_Reason { get; set; }
    }
}
