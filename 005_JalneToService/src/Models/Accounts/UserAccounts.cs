/*
 * JSON shape for one of the user's accounts, mapped from snake_case and mixed-case keys by
 * Newtonsoft attributes. It carries identifiers, money fields as strings, paperless, autopay and
 * collections flags, and entity data. Nullable ids separate a missing value from 0. Several JSON
 * keys with a shared prefix are flattened into plain properties.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class UserAccounts
    {
        /// <summary>
        /// Nullable, so a missing ebill_id leaves null, while non-nullable ids such as AccountId
        /// default to 0 when absent.
        /// </summary>
        [JsonProperty("ebill_id")]
        public long? EbillId { get; set; }

        [JsonProperty("account_id")]
        public long AccountId { get; set; }

        [JsonProperty("account_num")]
        public string AccountNum { get; set; }

        [JsonProperty("account_text")]
        public string AccountText { get; set; }

        [JsonProperty("service_address")]
        public string ServiceAddress { get; set; }

        [JsonProperty("due_date")]
        public string DueDate { get; set; }

        [JsonProperty("paperless")]
        public bool Paperless { get; set; }

        /// <summary>
        /// Balance, amount due and credit are strings, so callers must parse them before doing
        /// arithmetic, unlike ScheduledPayment, which uses doubles.
        /// </summary>
        [JsonProperty("balance")]
        public string Balance { get; set; }

        [JsonProperty("amount_due")]
        public string AmountDue { get; set; }

        [JsonProperty("credit")]
        public string Credit { get; set; }

        [JsonProperty("entity_id")]
        public long EntityId { get; set; }

        [JsonProperty("entity_allowPaperless")]
        public bool EntityAllowPaperless { get; set; }

        [JsonProperty("entity_name")]
        public string EntityName { get; set; }

        /// <summary>
        /// Two keys sharing the confPaymentType_ prefix are flattened into a text value and its
        /// numeric id.
        /// </summary>
        [JsonProperty("confPaymentType_payment_type")]
        public string ConfPaymentType { get; set; }

        [JsonProperty("confPaymentType_id")]
        public int ConfPaymentTypeId { get; set; }

        /// <summary>
        /// Two keys with the autoPay_ prefix are flattened into a flag and a nullable master id.
        /// </summary>
        [JsonProperty("autoPay_isActive")]
        public bool AutoPayIsActive { get; set; }

        /// <summary>
        /// Nullable like EbillId, so an absent id stays distinct from an id of 0.
        /// </summary>
        [JsonProperty("autoPay_ap_master_id")]
        public long? AutoPayAPMasterId { get; set; }

        [JsonProperty("is_in_collections")]
        public bool IsInCollections { get; set; }

        /// <summary>
        /// Message text sent beside IsInCollections; the model does not tie the two together.
        /// </summary>
        [JsonProperty("collections_message")]
        public string CollectionMessage { get; set; }

        [JsonProperty("enable_autopay")]
        public bool EnableAutopay { get; set; }

        [JsonProperty("is_controller")]
        public bool IsController { get; set; }

        [JsonProperty("is_entity_due_upon_receipt")]
        public bool IsEntityDueUponReceipt { get; set; }
        [JsonProperty("phone_number")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// A flag from the server beside the string AmountDue; the model performs no calculation
        /// itself.
        /// </summary>
        [JsonProperty("amount_due_calculated")]
        public bool AmountDueCalculated { get; set; }

        /// <summary>
        /// Kept as a string, like DueDate, with no date parsing in the model.
        /// </summary>
        [JsonProperty("autopay_run_date")]
        public string AutopayRunDate { get; set; }
    }
}
