/*
 * Defines plain Json.NET data classes that map the billing service's JSON keys onto C# properties
 * for account and billing-detail responses. BillingDetails is the root object: it nests e-bill
 * data, the billing entity, autopay, payment-type, schedule, linked-account, transaction and graph
 * objects. The other classes are either those nested parts or similar shapes for related payloads.
 * AccountDetailsBillingAddress is the only class that computes anything, building a display
 * address from its fields; all the others only hold values that the deserializer sets. Keys are
 * bound through the JsonProperty strings, so a C# property can be renamed, but changing one of
 * those strings changes which JSON key it reads and writes.
 */
namespace JalneTo.Service.Models.Accounts
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Holds the mailing fields of an account and turns them into a three-line address block for
    /// display.
    /// </summary>
    public class AccountDetailsBillingAddress
    {
        [JsonProperty("cust_name")]
        public string CustomerName { get; set; }

        [JsonProperty("mailing_address1")]
        public string MailingAddress1 { get; set; }

        [JsonProperty("mailing_address2")]
        public string MailingAddress2 { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("zip")]
        public string Zip { get; set; }

        [JsonProperty("business_name")]
        public string BusinessName { get; set; }

        /// <summary>
        /// This has no setter, so deserialization cannot set it; it is always recomputed from the
        /// other fields. With default Json.NET settings it is still written out on serialization,
        /// under the key BillingAddress, because it has no JsonProperty attribute.
        /// </summary>
        public string BillingAddress
        {
            get
            {
                // Line one uses BusinessName only when it is null-free; an empty string still wins
                // over CustomerName. Null parts become empty text when concatenated. Example:
                // BusinessName null, CustomerName "Ann Lee", MailingAddress1 "1 Main St",
                // MailingAddress2 null, City "Springfield", State "IL", Zip "12345" gives "Ann
                // Lee\n1 Main St, \nSpringfield, IL 12345", with a trailing ", " on line two. The
                // separator is a literal "\n" on every platform.
                return string.Format("{0}\n{1}\n{2}", BusinessName == null ? CustomerName : BusinessName, MailingAddress1 + ", " + MailingAddress2, City + ", " + State + " " + Zip);
            }

        }
    }

    /// <summary>
    /// Binds the camelCase entity shape. It differs from BillingDetailsEntity in two ways: payment
    /// types arrive as a list under confPaymentTypes, and AllowPaperless is nullable.
    /// </summary>
    public class Entity
    {
        [JsonProperty("entityId")]
        public long EntityId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("address")]
        public FullAddress Address { get; set; }

        [JsonProperty("logo")]
        public string Logo { get; set; }

        /// <summary>
        /// The JSON key is confPaymentTypes, but it fills BillTypes. Json.NET expects a JSON array
        /// here, and a single object in this slot fails deserialization.
        /// </summary>
        [JsonProperty("confPaymentTypes")]
        public List<BillType> BillTypes { get; set; }

        [JsonProperty("allowedPayMethods")]
        public AllowedPayMethods AllowedPayMethods { get; set; }

        /// <summary>
        /// Nullable, so a missing key or a JSON null leaves null, which code can tell apart from an
        /// explicit false.
        /// </summary>
        [JsonProperty("allowPaperless")]
        public bool? AllowPaperless { get; set; }
    }

    public class FullAddress
    {
        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("zip")]
        public string Zip { get; set; }
    }

    /// <summary>
    /// Each card or payment kind is a non-nullable flag, so a key missing from the JSON reads as
    /// false.
    /// </summary>
    public class AllowedPayMethods
    {
        [JsonProperty("visa")]
        public bool Visa { get; set; }

        [JsonProperty("mastercard")]
        public bool Mastercard { get; set; }

        [JsonProperty("discover")]
        public bool Discover { get; set; }

        [JsonProperty("americanexpress")]
        public bool Americanexpress { get; set; }

        [JsonProperty("eft")]
        public bool Eft { get; set; }

        [JsonProperty("other")]
        public bool Other { get; set; }
    }

    /// <summary>
    /// The nullable id and date stay null when the JSON omits them. The plain bools default to
    /// false when absent, and Json.NET rejects a JSON null for them.
    /// </summary>
    public class AutoPay
    {
        [JsonProperty("isAllowed")]
        public bool IsAllowed { get; set; }

        [JsonProperty("isActive")]
        public bool IsActive { get; set; }

        [JsonProperty("ap_master_id")]
        public long? ApMasterId { get; set; }

        /// <summary>
        /// Json.NET parses this into a DateTime, unlike the run_date of BillingDetailsAPSchedules,
        /// which stays a string.
        /// </summary>
        [JsonProperty("scheduledDate")]
        public DateTime? ScheduledDate { get; set; }

        [JsonProperty("is_controller")]
        public bool IsController { get; set; }
    }

    /// <summary>
    /// The JSON key payment_type is exposed as Name. The same mapping is used in ConfPaymentType.
    /// </summary>
    public class BillType
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("payment_type")]
        public string Name { get; set; }

        [JsonProperty("enable_autopay")]
        public bool EnableAutopay { get; set; }
    }

    /// <summary>
    /// Shares id, payment_type and four flags with BillingDetailsConfPaymentTypes. That class adds
    /// can_edit_amount, discount_conf_id and enable_autopay.
    /// </summary>
    public class ConfPaymentType
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("payment_type")]
        public string Name { get; set; }

        [JsonProperty("is_business_tax")]
        public bool IsBusinessTax { get; set; }

        [JsonProperty("multiple_pay_methods")]
        public bool MultiplePayMethods { get; set; }

        [JsonProperty("no_overpayment")]
        public bool NoOverpayment { get; set; }

        [JsonProperty("paid_individually")]
        public bool PaidIndividually { get; set; }
    }

    /// <summary>
    /// Root of the billing-details payload. Amounts such as Credit are kept as the text the service
    /// sent, not parsed into numbers. Every reference-typed member stays null when its key is
    /// missing, so readers must check before dereferencing.
    /// </summary>
    public class BillingDetails
    {
        [JsonProperty("show_statement_balance")]
        public bool ShowStatementBalance { get; set; }

        [JsonProperty("is_current_bill")]
        public bool IsCurrentBill { get; set; }

        [JsonProperty("is_in_collections")]
        public bool IsInCollections { get; set; }

        [JsonProperty("account_information")]
        public IList<BillingDetailsKeyValue> AccountInformation { get; set; }

        [JsonProperty("statement_services")]
        public IList<BillingDetailsServices> StatementServices { get; set; }

        [JsonProperty("statement_charges")]
        public BillingDetailsKeyValue StatementCharges { get; set; }

        [JsonProperty("statement_adjustments")]
        public IList<BillingDetailsStatementAdjustments> StatementAdjustments { get; set; }

        [JsonProperty("statement_balance")]
        public BillingDetailsKeyValue StatementBalance { get; set; }

        [JsonProperty("amount_due")]
        public BillingDetailsKeyValue AmountDue { get; set; }

        [JsonProperty("statement_messages")]
        public IList<StatementMessage> StatementMessages { get; set; }

        [JsonProperty("credit")]
        public string Credit { get; set; }

        [JsonProperty("ebills")]
        public BillingDetailsEbills Ebills { get; set; }

        [JsonProperty("entity")]
        public BillingDetailsEntity Entity { get; set; }

        [JsonProperty("transactions")]
        public IList<BillingDetailsTransactions> Transactions { get; set; }

        /// <summary>
        /// The autopay key binds to BillingDetailsAPMaster (keys active and run_date), not to the
        /// AutoPay class defined above.
        /// </summary>
        [JsonProperty("autopay")]
        public BillingDetailsAPMaster AutoPay { get; set; }

        /// <summary>
        /// Expects a single JSON object here, unlike Entity.BillTypes, which takes an array.
        /// </summary>
        [JsonProperty("conf_payment_types")]
        public BillingDetailsConfPaymentTypes ConfPaymentTypes { get; set; }

        [JsonProperty("scheduled_payments")]
        public IList<ScheduledPayment> ScheduledPayments { get; set; }

        [JsonProperty("linked_account")]
        public BillingDetailsLinkedAccount LinkedAccount { get; set; }

        [JsonProperty("ap_schedules")]
        public BillingDetailsAPSchedules APSchedules { get; set; }

        /// <summary>
        /// Elements are typed as object, so Json.NET fills them with JToken instances (JObject,
        /// JValue and so on) rather than a model class.
        /// </summary>
        [JsonProperty("pending_payments")]
        public IList<object> PendingPayments { get; set; }

        [JsonProperty("graph_data")]
        public IList<GraphData> GraphsData { get; set; }

        [JsonProperty("graph_config")]
        public IList<AccountGraphConfig> GraphConfig { get; set; }

        [JsonProperty("disclaimer")]
        public string Disclaimer { get; set; }
    }

    /// <summary>
    /// Reads the same six JSON keys as AllowedPayMethods. Only the C# names differ, for example
    /// AmericanExpress and EFT versus Americanexpress and Eft.
    /// </summary>
    public class BillingDetailsAllowedPaymentMethod
    {
        [JsonProperty("americanexpress")]
        public bool AmericanExpress { get; set; }

        [JsonProperty("discover")]
        public bool Discover { get; set; }

        [JsonProperty("eft")]
        public bool EFT { get; set; }

        [JsonProperty("mastercard")]
        public bool Mastercard { get; set; }

        [JsonProperty("other")]
        public bool Other { get; set; }

        [JsonProperty("visa")]
        public bool Visa { get; set; }
    }

    /// <summary>
    /// Autopay state in the billing-details shape. Active is bound to the key active, where the
    /// AutoPay class uses isActive.
    /// </summary>
    public class BillingDetailsAPMaster
    {
        [JsonProperty("active")]
        public bool Active { get; set; }

        [JsonProperty("ap_master_id")]
        public long? APMasterId { get; set; }

        [JsonProperty("cust_id")]
        public long? CustId { get; set; }

        /// <summary>
        /// Json.NET parses this into a DateTime, or leaves it null when the key is absent or null.
        /// </summary>
        [JsonProperty("run_date")]
        public DateTime? RunDate { get; set; }

        [JsonProperty("is_controller")]
        public bool IsController { get; set; }
    }

    /// <summary>
    /// APMasterId is non-nullable here, so a missing key yields 0. The run date and time are kept
    /// as the raw strings sent.
    /// </summary>
    public class BillingDetailsAPSchedules
    {
        [JsonProperty("ap_master_id")]
        public long APMasterId { get; set; }

        [JsonProperty("run_date")]
        public string RunDate { get; set; }

        [JsonProperty("run_time")]
        public string RunTime { get; set; }
    }

    /// <summary>
    /// Uses the same address keys as AccountDetailsBillingAddress, but has no business_name and no
    /// composed address property.
    /// </summary>
    public class BillingDetailsBillAddress
    {
        [JsonProperty("cust_name")]
        public string CustName { get; set; }

        [JsonProperty("mailing_address1")]
        public string MailingAddress1 { get; set; }

        [JsonProperty("mailing_address2")]
        public string MailingAddress2 { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("zip")]
        public string Zip { get; set; }
    }

    public class BillingDetailsConfPaymentTypes
    {
        [JsonProperty("can_edit_amount")]
        public bool CanEditAmount { get; set; }

        /// <summary>
        /// Nullable, so an absent discount configuration stays null instead of becoming 0.
        /// </summary>
        [JsonProperty("discount_conf_id")]
        public long? DiscountConfId { get; set; }

        [JsonProperty("enable_autopay")]
        public bool EnableAutopay { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("is_business_tax")]
        public bool IsBusinessTax { get; set; }

        [JsonProperty("multiple_pay_methods")]
        public bool MultiplePayMethods { get; set; }

        [JsonProperty("no_overpayment")]
        public bool NoOverPayment { get; set; }

        [JsonProperty("paid_individually")]
        public bool PaidIndividually { get; set; }

        [JsonProperty("payment_type")]
        public string PaymentType { get; set; }
    }

    /// <summary>
    /// RequireBillDisplay is typed object, so any JSON shape binds to it as a JToken or a
    /// primitive.
    /// </summary>
    public class BillingDetailsCustomizations
    {
        /// <summary>
        /// The JSON key ach_enabled is bound to the property spelled AachEnabled.
        /// </summary>
        [JsonProperty("ach_enabled")]
        public bool AachEnabled { get; set; }

        [JsonProperty("can_enter_meter_reading")]
        public bool CanEnterMeterReading { get; set; }

        [JsonProperty("collections_message")]
        public string CollectionsMessage { get; set; }

        [JsonProperty("custom_ebill_message")]
        public string CustomEbillMessage { get; set; }

        [JsonProperty("custom_messages")]
        public IList<StatementMessage> CustomMessages { get; set; }

        [JsonProperty("graph_config")]
        public BillingDetailsGraphConfig GraphConfig { get; set; }

        [JsonProperty("require_bill_display")]
        public object RequireBillDisplay { get; set; }
    }

    /// <summary>
    /// One e-bill. Dates and money values stay as strings exactly as sent. The underscore-prefixed
    /// keys _info, _services and _messages carry the nested detail.
    /// </summary>
    public class BillingDetailsEbills
    {
        [JsonProperty("account_text")]
        public string AccountText { get; set; }

        [JsonProperty("account_num")]
        public string AccountNumber { get; set; }

        [JsonProperty("billing_address")]
        public BillingDetailsBillAddress BillingAddress { get; set; }

        [JsonProperty("service_address")]
        public BillingDetailsServiceAddress ServiceAddress { get; set; }

        [JsonProperty("bill_creation_date")]
        public string BillCreationDate { get; set; }

        [JsonProperty("billing_period_end")]
        public string BillingPeriodEnd { get; set; }

        /// <summary>
        /// A non-nullable long, so an omitted ebill_id becomes 0.
        /// </summary>
        [JsonProperty("ebill_id")]
        public long EbillId { get; set; }

        [JsonProperty("equal_pay")]
        public bool EqualPay { get; set; }

        [JsonProperty("period_amt_due")]
        public string PeriodAmtDue { get; set; }

        [JsonProperty("final_bill")]
        public bool FinalBill { get; set; }

        [JsonProperty("due_date")]
        public string DueDate { get; set; }

        [JsonProperty("_info")]
        public BillingDetailsInfo Info { get; set; }

        [JsonProperty("_services")]
        public IList<BillingDetailsServices> Services { get; set; }

        /// <summary>
        /// Declared as a concrete List, unlike the IList members around it.
        /// </summary>
        [JsonProperty("_messages")]
        public List<Ebill_Message> Messages { get; set; }

        [JsonProperty("custom_data")]
        public IList<AccountCustomData> CustomData { get; set; }
    }

    /// <summary>
    /// The entity shape nested in BillingDetails. billTypes binds to one BillType object, not a
    /// list, and AllowPaperless defaults to false when absent.
    /// </summary>
    public class BillingDetailsEntity
    {
        [JsonProperty("entityId")]
        public long EntityId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("address")]
        public BillingDetailsEntityAddress Address { get; set; }

        [JsonProperty("logo")]
        public string Logo { get; set; }

        [JsonProperty("billTypes")]
        public BillType BillTypes { get; set; }

        [JsonProperty("allowedPayMethods")]
        public BillingDetailsAllowedPaymentMethod AllowedPayMethods { get; set; }

        [JsonProperty("allowPaperless")]
        public bool AllowPaperless { get; set; }

        [JsonProperty("public_email")]
        public string PublicEmail { get; set; }

        [JsonProperty("office_hours")]
        public string OfficeHours { get; set; }

        [JsonProperty("public_phone")]
        public string PublicPhone { get; set; }

        [JsonProperty("fax")]
        public string Fax { get; set; }

        [JsonProperty("common_name")]
        public string CommonName { get; set; }
    }

    public class BillingDetailsEntityAddress
    {
        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("zip")]
        public string Zip { get; set; }
    }

    public class BillingDetailsGraphConfig
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// Maps upper-case JSON keys to string properties; no value here is converted to a number or
    /// date.
    /// </summary>
    public class BillingDetailsInfo
    {
        [JsonProperty("infoFields")]
        public BillingDetailsInfoFields InfoFields { get; set; }

        [JsonProperty("PAST_DUE_BALANCE")]
        public string PastDueBalance { get; set; }

        [JsonProperty("PREV_BALANCE")]
        public string PrevBalance { get; set; }

        [JsonProperty("PREV_PAY_AMT")]
        public string PrevPayAmount { get; set; }

        [JsonProperty("ASSESSMENT_AMOUNT")]
        public string AssessmentAmount { get; set; }

        [JsonProperty("CURR_STATEMENT_BAL")]
        public string CurrStatementBalance { get; set; }

        [JsonProperty("AMP_BALANCE")]
        public string AMPBalance { get; set; }

        [JsonProperty("PREV_PAY_DATE")]
        public string PrevPayDate { get; set; }

        [JsonProperty("DEPOSITS")]
        public string Deposits { get; set; }

        [JsonProperty("AMT_DUE_INCL_PENALTY")]
        public string AmountDueIncludinPenalty { get; set; }

        [JsonProperty("AMP_ADJUSTMENT")]
        public string AMPAdjustment { get; set; }

        [JsonProperty("EQUAL_PAY_AMT_DUE")]
        public string EqualPayAmountDue { get; set; }

        [JsonProperty("PREPAY")]
        public string PrePay { get; set; }

        [JsonProperty("DIRECT_PAY")]
        public string DirectPay { get; set; }

        [JsonProperty("BILLING_DATE")]
        public string BillingDate { get; set; }
    }

    /// <summary>
    /// Holds lower-case keys that partly repeat BillingDetailsInfo, for example prev_pay_date
    /// beside PREV_PAY_DATE. The two are filled independently, and nothing here keeps them in step.
    /// </summary>
    public class BillingDetailsInfoFields
    {
        [JsonProperty("num_cycle_days")]
        public string NumCycleDays { get; set; }

        [JsonProperty("prev_pay_date")]
        public string PrevPayDate { get; set; }

        [JsonProperty("prev_pay_amt")]
        public string PrevPayAmt { get; set; }

        [JsonProperty("curr_statement_bal")]
        public string CurrStatementBal { get; set; }

        [JsonProperty("current_period_amt_due")]
        public string CurrentPeriodAmtDue { get; set; }

        [JsonProperty("prev_balance")]
        public string PrevBalance { get; set; }

        [JsonProperty("service_from")]
        public string ServiceFrom { get; set; }

        [JsonProperty("billing_date")]
        public string BillingDate { get; set; }

        [JsonProperty("adjustments")]
        public string Adjustments { get; set; }
    }

    /// <summary>
    /// Has the same account_id and paperless keys as EnablePaperless, plus a tag string.
    /// </summary>
    public class BillingDetailsLinkedAccount
    {
        [JsonProperty("account_id")]
        public long AccountId { get; set; }

        [JsonProperty("paperless")]
        public bool Paperless { get; set; }

        [JsonProperty("tag")]
        public string Tag { get; set; }
    }

    /// <summary>
    /// Has no members, so deserializing JSON into it keeps no data; extra keys are ignored under
    /// default Json.NET settings.
    /// </summary>
    public class BillingDetailsPendingPayments
    {
    }

    /// <summary>
    /// Meter readings and their dates stay strings, so any arithmetic on usage must parse them
    /// first.
    /// </summary>
    public class BillingDetailsReadings
    {
        [JsonProperty("ebill_id")]
        public long EbillId { get; set; }

        [JsonProperty("current_reading")]
        public string CurrentReading { get; set; }

        [JsonProperty("usage_reading")]
        public string UsageReading { get; set; }

        [JsonProperty("meter_name")]
        public string MeterName { get; set; }

        [JsonProperty("meter_id")]
        public string MeterId { get; set; }

        [JsonProperty("read_date")]
        public string ReadDate { get; set; }

        [JsonProperty("previous_reading")]
        public string PreviousReading { get; set; }

        [JsonProperty("dmd_reading")]
        public string DMDReading { get; set; }

        [JsonProperty("prev_read_date")]
        public string PrevReadDate { get; set; }

        [JsonProperty("current_read_date")]
        public string CurrentReadDate { get; set; }
    }

    /// <summary>
    /// Has no members, so an instance carries no data.
    /// </summary>
    public class BillingDetailsScheduledPayments
    {
    }

    public class BillingDetailsServiceAddress
    {
        [JsonProperty("service_address")]
        public string ServiceAddress { get; set; }

        [JsonProperty("service_address2")]
        public string ServiceAddress2 { get; set; }
    }

    /// <summary>
    /// Pairs a service name with its amount as text. BillingDetails.StatementServices and
    /// BillingDetailsEbills.Services both use this shape.
    /// </summary>
    public class BillingDetailsServices
    {
        [JsonProperty("service")]
        public string Service { get; set; }

        [JsonProperty("service_amt")]
        public string ServiceAmt { get; set; }
    }

    public class BillingDetailsStatementAdjustments
    {
        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// Binds a fixed set of service keys. The attributes map keys with spaces, such as "Sales Tax"
    /// and "Yard Light", because C# identifiers cannot contain spaces. Any other service key is
    /// dropped under default settings.
    /// </summary>
    public class BillingDetailsStatementServices
    {
        [JsonProperty("Electric")]
        public string Electric { get; set; }

        [JsonProperty("Garbage")]
        public string Garbage { get; set; }

        [JsonProperty("Penalty")]
        public string Penalty { get; set; }

        [JsonProperty("Sales Tax")]
        public string SalesTax { get; set; }

        [JsonProperty("Sewer")]
        public string Sewer { get; set; }

        [JsonProperty("Water")]
        public string Water { get; set; }

        [JsonProperty("Yard Light")]
        public string YardLight { get; set; }
    }

    /// <summary>
    /// TransStatus is a non-nullable int, so a missing key gives 0. The confirmation number is
    /// nullable, and the date and amount stay strings.
    /// </summary>
    public class BillingDetailsTransactions
    {
        [JsonProperty("amount")]
        public string Amount { get; set; }

        [JsonProperty("xtrans_id")]
        public string XTransId { get; set; }

        /// <summary>
        /// Lower-case C# names like this one still bind through their attribute keys.
        /// </summary>
        [JsonProperty("confirmation_num")]
        public long? confirmationnum { get; set; }

        [JsonProperty("date")]
        public string date { get; set; }

        [JsonProperty("trans_status")]
        public int TransStatus { get; set; }

        [JsonProperty("reference_num")]
        public string ReferenceNum { get; set; }

        [JsonProperty("reference_num2")]
        public string ReferenceNum2 { get; set; }

        [JsonProperty("inv_table")]
        public string InvTable { get; set; }

        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("trans_msg")]
        public string TransMsg { get; set; }

        [JsonProperty("trans_num")]
        public string TransNum { get; set; }
    }

    /// <summary>
    /// Its property names are lower-case, so code reads message, style and value exactly as
    /// spelled.
    /// </summary>
    public class Ebill_Message
    {
        [JsonProperty("message")]
        public string message { get; set; }

        [JsonProperty("style")]
        public string style { get; set; }

        [JsonProperty("value")]
        public string value { get; set; }
    }

    public class Charge
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// A double, unlike most amounts in this namespace, which stay strings. Json.NET therefore
        /// needs a JSON number or a numeric string here.
        /// </summary>
        [JsonProperty("value")]
        public double Value { get; set; }
    }

    /// <summary>
    /// The account id and paperless flag use the same key names as BillingDetailsLinkedAccount.
    /// </summary>
    public class EnablePaperless
    {
        [JsonProperty("account_id")]
        public long AccountId { get; set; }

        [JsonProperty("paperless")]
        public bool Paperless { get; set; }
    }

    /// <summary>
    /// Per-graph data: the meters it covers, a header, a series value, axis labels and the readings
    /// list.
    /// </summary>
    public class GraphData
    {
        [JsonProperty("meter_ids")]
        public IList<string> MeterIds { get; set; }

        [JsonProperty("header")]
        public string Header { get; set; }

        [JsonProperty("series")]
        public string Series { get; set; }

        [JsonProperty("labels")]
        public IList<string> Labels { get; set; }

        [JsonProperty("graph_readings")]
        public IList<GraphReading> GraphReadings { get; set; }
    }
}
