/*
 * Newtonsoft.Json request and response models for autopay, scheduled payments, fees and terms.
 * AutopayModel is the writable autopay setup and names its wallets by id. GetAutoPayResponse
 * returns a similar setup, but with PrimaryWallet and SecondaryWallet objects and a fee disclosure
 * in place of the wallet ids. RescheduleAutopay and the two response types carry run dates and
 * messages, while the pending-payment and fee models key on a confirmation number. Value-type
 * fields read as 0, false or DateTime.MinValue when their key is absent; only the nullable fields
 * keep absence apart.
 */
using System;
using Newtonsoft.Json;
using JalneTo.Service.Models.Payment;
using JalneTo.Service.Models.Wallet;

namespace JalneTo.Service.Models.AutoPay
{
    public class AutopayModel
    {
        /// <summary>
        /// Nullable, so under default settings an unset id is written as an explicit null and a
        /// JSON null reads back without error; in GetAutoPayResponse the same key is a non-nullable
        /// long.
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

        /// <summary>
        /// These are plain ints with no range check in this class, so values such as 0, negatives
        /// or 31 pass through to the serialized JSON unchanged.
        /// </summary>
        [JsonProperty("days_before_due_date")]
        public int DaysBeforeDueDate { get; set; }

        [JsonProperty("run_period")]
        public int RunPeriod { get; set; }

        [JsonProperty("day_of_month")]
        public int DayOfMonth { get; set; }

        /// <summary>
        /// One flag per notification event; each defaults to false when its key is absent.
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
        /// Nullable, so null stays distinct from DateTime.MinValue and from any real date.
        /// </summary>
        [JsonProperty("end_date")]
        public DateTime? End_Date { get; set; }

        /// <summary>
        /// Active is a plain bool, so an omitted key deserializes as false.
        /// </summary>
        [JsonProperty("active")]
        public bool Active { get; set; }
    }

    /// <summary>
    /// Pairs a confirmation number with an amount for a fee calculation request.
    /// </summary>
    public class CalculateFeesRequestModel
    {
        [JsonProperty("confirmation_number")]
        public long Confirmation_Number { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }
    }

    /// <summary>
    /// Has the same confirmation number and amount as CalculateFeesRequestModel plus a non-nullable
    /// schedule_date, so a date is always serialized, as DateTime.MinValue if left unset.
    /// </summary>
    public class EditPendingPayment
    {
        [JsonProperty("confirmation_number")]
        public long Confirmation_Number { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }

        [JsonProperty("schedule_date")]
        public DateTime schedule_date { get; set; }
    }
    
    /// <summary>
    /// Reply shape for an autopay: the wallets arrive as nested objects, and AutopayId is
    /// non-nullable, so a JSON null there fails to deserialize.
    /// </summary>
    public class GetAutoPayResponse
    {
        [JsonProperty("autopay_id")]
        public long AutopayId { get; set; }

        [JsonProperty("primary_wallet")]
        public PrimaryWallet PrimaryWallet { get; set; }

        [JsonProperty("secondary_wallet")]
        public SecondaryWallet SecondaryWallet { get; set; }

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

        [JsonProperty("fee_disclosure")]
        public FeeDisclosure FeeDisclosure { get; set; }

        [JsonProperty("end_date")]
        public DateTime? End_Date { get; set; }

        /// <summary>
        /// String from inactive_reason; null when the key is absent.
        /// </summary>
        [JsonProperty("inactive_reason")]
        public string Inactive_Reason { get; set; }
    }

    /// <summary>
    /// One pending payment row: the account, entity and wallet it involves, amounts before and
    /// after fees, the billing name and the due date.
    /// </summary>
    public class GetPendingPaymentListResponse
    {
        [JsonProperty("order_date")]
        public DateTime Order_Date { get; set; }

        [JsonProperty("confirmation_num")]
        public long Confirmation_Num { get; set; }

        [JsonProperty("account_num")]
        public string Account_Num { get; set; }

        [JsonProperty("entity_id")]
        public long Entity_Id { get; set; }

        [JsonProperty("entity_name")]
        public string Entity_Name { get; set; }

        [JsonProperty("wallet_id")]
        public long Wallet_Id { get; set; }

        [JsonProperty("wallet_name")]
        public string Wallet_Name { get; set; }

        [JsonProperty("payment_type")]
        public string Payment_Type { get; set; }

        [JsonProperty("conf_id")]
        public long Conf_Id { get; set; }

        [JsonProperty("total_to_account")]
        public double Total_To_Account { get; set; }

        [JsonProperty("total_plus_fees")]
        public double Total_Plus_Fees { get; set; }

        [JsonProperty("bill_fname")]
        public string Bill_Firstname { get; set; }

        [JsonProperty("bill_lname")]
        public string Bill_Lastname { get; set; }

        /// <summary>
        /// Bound to the label key, although the property name adds Description.
        /// </summary>
        [JsonProperty("label")]
        public string Label_Description { get; set; }

        [JsonProperty("due_date")]
        public DateTime DueDate { get; set; }
    }

    /// <summary>
    /// Reply carrying terms text, with the same key and shape as Terms_And_Conditions in the
    /// authentication models.
    /// </summary>
    public class GetTermsAndConditionsResponse
    {

        [JsonProperty("terms_and_conditions")]
        public string TermsAndConditions { get; set; }
    }

    /// <summary>
    /// This class and GetTermsAndCondtionRequestModel below declare the same four keys and types,
    /// so for the same values either one serializes to identical JSON.
    /// </summary>
    public class GetTermsAndCondtionRequest
    {
        [JsonProperty("entity_id")]
        public long Entity_Id { get; set; }

        [JsonProperty("conf_id")]
        public int Conf_Id { get; set; }

        [JsonProperty("account_num")]
        public string Account_Num { get; set; }

        /// <summary>
        /// Type is a free string; no set of allowed values is enforced here.
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }
    }

    public class GetTermsAndCondtionRequestModel
    {
        [JsonProperty("entity_id")]
        public long Entity_Id { get; set; }

        [JsonProperty("conf_id")]
        public int Conf_Id { get; set; }

        [JsonProperty("account_num")]
        public string Account_Num { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }

    /// <summary>
    /// Card-style wallet view; SecondaryWallet below has the same keys and types, so the two
    /// produce the same JSON shape but are distinct C# types.
    /// </summary>
    public class PrimaryWallet
    {
        /// <summary>
        /// Month and year are separate ints with no range check, so a value such as 13 passes
        /// through unchanged.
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

        /// <summary>
        /// LastFour is a string, so leading zeros such as 0042 are kept.
        /// </summary>
        [JsonProperty("last_four")]
        public string LastFour { get; set; }

        [JsonProperty("billing_info")]
        public BillingInfo BillingInfo { get; set; }

        /// <summary>
        /// Nullable, so a missing or null default_billing stays null instead of becoming false.
        /// </summary>
        [JsonProperty("default_billing")]
        public bool? DefaultBilling { get; set; }

        [JsonProperty("wallet_name")]
        public string WalletName { get; set; }
    }

    /// <summary>
    /// Asks for a new run date for an autopay, identified by its id.
    /// </summary>
    public class RescheduleAutopay
    {
        [JsonProperty("autopay_id")]
        public long AutopayId { get; set; }

        [JsonProperty("new_date")]
        public DateTime NewDate { get; set; }
    }

    /// <summary>
    /// Reply to a reschedule with run date, amount, message and an after_due_date flag; RunDate is
    /// non-nullable here but nullable in SaveAutopayResponse.
    /// </summary>
    public class RescheduleAutopayResponse
    {
        [JsonProperty("after_due_date")]
        public bool AfterDueDate { get; set; }

        [JsonProperty("autopay_id")]
        public long AutopayId { get; set; }

        [JsonProperty("run_date")]
        public DateTime RunDate { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }

    public class SaveAutopayResponse
    {
        [JsonProperty("autopay_id")]
        public long AutopayId { get; set; }

        /// <summary>
        /// Nullable, so a save reply can omit the run date without failing deserialization.
        /// </summary>
        [JsonProperty("run_date")]
        public DateTime? RunDate { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// Fee disclosure returned with the save, of the same type as in GetAutoPayResponse.
        /// </summary>
        [JsonProperty("fee_disclosure")]
        public FeeDisclosure FeeDisclosure { get; set; }
    }

    /// <summary>
    /// Same shape as PrimaryWallet; a change to the JSON keys of one is not carried over to the
    /// other.
    /// </summary>
    public class SecondaryWallet
    {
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

        [JsonProperty("billing_info")]
        public BillingInfo BillingInfo { get; set; }

        [JsonProperty("default_billing")]
        public bool? DefaultBilling { get; set; }

        [JsonProperty("wallet_name")]
        public string WalletName { get; set; }
    }
}
