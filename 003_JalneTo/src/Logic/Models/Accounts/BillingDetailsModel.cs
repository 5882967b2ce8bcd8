/*
 * Data classes for one bill's details. BillingDetailsModel is the root and most other classes are
 * its nested parts, with public setters and no behaviour. Most money and date values are strings,
 * so any arithmetic or date comparison needs parsing first. Several members use service-layer
 * types directly: GraphData, AccountCustomData and GraphReading.
 * BillingDetailsStatementServicesModel, BillingDetailsCustomizationsModel,
 * BillingDetailsReadingsModel, AccountDetailMeterReadingModel and GraphDataModel stand apart,
 * because BillingDetailsModel does not reference them.
 */
using System;
using System.Collections.Generic;

namespace JalneTo.Logic.Models.Accounts
{
    /// <summary>
    /// Everything shown for one bill: statement lines, messages, payments, autopay and the meter
    /// reading graphs. GraphsData keeps the service GraphData items the meter reading views use.
    /// </summary>
    public class BillingDetailsModel
    {
        /// <summary>
        /// These flags are plain bools, so any flag that is never assigned reads as false.
        /// </summary>
        public bool ShowStatementBalance { get; set; }
        public bool IsCurrentBill { get; set; }
        public bool IsInCollections { get; set; }
        /// <summary>
        /// No list on this model is initialised here, so each stays null until it is assigned.
        /// Check for null before iterating.
        /// </summary>
        public List<BillingDetailsKeyValueModel> AccountInformation { get; set; }
        public List<BillingDetailsServicesModel> StatementServices { get; set; }
        /// <summary>
        /// Charges, statement balance and amount due share the label/value type, so each one
        /// carries its own display label next to its text value.
        /// </summary>
        public BillingDetailsKeyValueModel StatementCharges { get; set; }
        public List<BillingDetailsStatementAdjustmentsModel> StatementAdjustments { get; set; }
        public BillingDetailsKeyValueModel StatementBalance { get; set; }
        public BillingDetailsKeyValueModel AmountDue { get; set; }
        public List<StatementMessageModel> StatementMessages { get; set; }
        /// <summary>
        /// Credit is text, like the other amounts on this model, and not a number.
        /// </summary>
        public string Credit { get; set; }
        public BillingDetailsEbillsModel Ebills { get; set; }
        public BillingDetailsEntityModel Entity { get; set; }
        public List<BillingDetailsTransactionsModel> Transactions { get; set; }
        public BillingDetailsAPMasterModel AutoPay { get; set; }
        public BillingDetailsConfPaymentTypesModel ConfPaymentTypes { get; set; }
        public List<ScheduledPaymentsModel> ScheduledPayments { get; set; }
        public BillingDetailsLinkedAccountModel LinkedAccount { get; set; }
        public BillingDetailsAPSchedulesModel APSchedules { get; set; }
        /// <summary>
        /// The element type is object, so each pending payment must be cast or inspected before its
        /// members can be used.
        /// </summary>
        public List<object> PendingPayments { get; set; }
        /// <summary>
        /// This list holds the service-layer GraphData type, so the logic model depends directly on
        /// JalneTo.Service.
        /// </summary>
        public List<JalneTo.Service.Models.Accounts.GraphData> GraphsData { get; set; }
        /// <summary>
        /// This is a list of AccountGraphConfigModel. It is not the single
        /// BillingDetailsGraphConfigModel that BillingDetailsCustomizationsModel holds.
        /// </summary>
        public List<AccountGraphConfigModel> GraphConfig { get; set; }
        public string Disclaimer { get; set; }
    }

    /// <summary>
    /// A text label/value pair, used for the AccountInformation list and for the single charges,
    /// balance and amount due entries.
    /// </summary>
    public class BillingDetailsKeyValueModel
    {
        public string Label { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// One service line with its amount as text. It is used both for StatementServices and for an
    /// ebill's Services list.
    /// </summary>
    public class BillingDetailsServicesModel
    {
        public string Service { get; set; }
        public string ServiceAmt { get; set; }
    }

    /// <summary>
    /// Has the same two members as BillingDetailsKeyValueModel but is a separate type, so values
    /// must be copied member by member between the two.
    /// </summary>
    public class BillingDetailsStatementAdjustmentsModel
    {
        public string Label { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Names each service amount as its own field, where BillingDetailsServicesModel uses a list of
    /// service/amount pairs.
    /// </summary>
    public class BillingDetailsStatementServicesModel
    {
        public string Electric { get; set; }
        public string Garbage { get; set; }
        public string Penalty { get; set; }
        public string SalesTax { get; set; }
        public string Sewer { get; set; }
        public string Water { get; set; }
        public string YardLight { get; set; }
    }

    /// <summary>
    /// A statement message plus display options. Options is a reference with no default, so it is
    /// null unless assigned.
    /// </summary>
    public class StatementMessageModel
    {
        public string Message { get; set; }
        public MessageOptionsModel Options { get; set; }
        public string Value { get; set; }
    }

    public class MessageOptionsModel
    {
        public string Type { get; set; }
    }

    /// <summary>
    /// The ebill itself. EbillId is the numeric key that BillingDetailsReadingsModel also carries,
    /// and dates and amounts are kept as text.
    /// </summary>
    public class BillingDetailsEbillsModel
    {
        public string AccountText { get; set; }
        public string AccountNumber { get; set; }
        public BillingDetailsBillAddressModel BillingAddress { get; set; }
        public BillingDetailsServiceAddressModel ServiceAddress { get; set; }
        public string BillCreationDate { get; set; }
        public string BillingPeriodEnd { get; set; }
        /// <summary>
        /// EbillId is a non-nullable long, so an unset id reads as 0 and not as null.
        /// </summary>
        public long EbillId { get; set; }
        public bool EqualPay { get; set; }
        public string PeriodAmtDue { get; set; }
        public bool FinalBill { get; set; }
        public string DueDate { get; set; }
        public BillingDetailsInfoModel Info { get; set; }
        public List<BillingDetailsServicesModel> Services { get; set; }
        public List<EbillMessageModel> Messages { get; set; }
        /// <summary>
        /// This list uses the service-layer AccountCustomData type directly.
        /// </summary>
        public List<JalneTo.Service.Models.Accounts.AccountCustomData> CustomData { get; set; }
    }

    public class BillingDetailsBillAddressModel
    {
        public string CustName { get; set; }
        public string MailingAddress1 { get; set; }
        public string MailingAddress2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
    }

    public class BillingDetailsServiceAddressModel
    {
        public string ServiceAddress { get; set; }
        public string ServiceAddress2 { get; set; }
    }

    public class BillingDetailsInfoModel
    {
        /// <summary>
        /// InfoFields repeats some Info values under other names, such as PrevPayDate, PrevBalance
        /// and BillingDate. They are separate properties, so the two copies can hold different
        /// text.
        /// </summary>
        public BillingDetailsInfoFieldsModel InfoFields { get; set; }
        public string PastDueBalance { get; set; }
        public string PrevBalance { get; set; }
        public string PrevPayAmount { get; set; }
        public string AssessmentAmount { get; set; }
        public string CurrStatementBalance { get; set; }
        public string AMPBalance { get; set; }
        public string PrevPayDate { get; set; }
        public string Deposits { get; set; }
        public string AmountDueIncludinPenalty { get; set; }
        public string AMPAdjustment { get; set; }
        public string EqualPayAmountDue { get; set; }
        public string PrePay { get; set; }
        public string DirectPay { get; set; }
        public string BillingDate { get; set; }
    }

    public class BillingDetailsInfoFieldsModel
    {
        public string NumCycleDays { get; set; }
        public string PrevPayDate { get; set; }
        public string PrevPayAmt { get; set; }
        public string CurrStatementBal { get; set; }
        public string CurrentPeriodAmtDue { get; set; }
        public string PrevBalance { get; set; }
        public string ServiceFrom { get; set; }
        public string BillingDate { get; set; }
        public string Adjustments { get; set; }
    }

    public class EbillMessageModel
    {
        public string message { get; set; }
        public string style { get; set; }
        public string value { get; set; }
    }

    public class BillingDetailsEntityModel
    {
        public long EntityId { get; set; }
        public string Name { get; set; }
        public BillingDetailsEntityAddressModel Address { get; set; }
        public string Logo { get; set; }
        /// <summary>
        /// BillTypes is a single BillTypeModel here, while EntityModel holds a list of them.
        /// </summary>
        public BillTypeModel BillTypes { get; set; }
        /// <summary>
        /// Holds the same six flags as AllowedPayMethodsModel, but names differ in case
        /// (AmericanExpress, EFT), so the two types cannot be mapped by name alone.
        /// </summary>
        public BillingDetailsAllowedPaymentMethodModel AllowedPayMethods { get; set; }
        public bool AllowPaperless { get; set; }
        public string PublicEmail { get; set; }
        public string OfficeHours { get; set; }
        public string PublicPhone { get; set; }
        public string Fax { get; set; }
        public string CommonName { get; set; }
    }

    public class BillingDetailsEntityAddressModel
    {
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
    }

    public class BillingDetailsAllowedPaymentMethodModel
    {
        public bool AmericanExpress { get; set; }
        public bool Discover { get; set; }
        public bool EFT { get; set; }
        public bool Mastercard { get; set; }
        public bool Other { get; set; }
        public bool Visa { get; set; }
    }

    public class BillingDetailsTransactionsModel
    {
        public string Amount { get; set; }
        public string XTransId { get; set; }
        /// <summary>
        /// The confirmation number is nullable, so a transaction can carry none. The amount and
        /// date are text.
        /// </summary>
        public long? confirmationnum { get; set; }
        public string date { get; set; }
        /// <summary>
        /// TransStatus is a raw int code with no enum in this file.
        /// </summary>
        public int TransStatus { get; set; }
        public string ReferenceNum { get; set; }
        public string ReferenceNum2 { get; set; }
        public string InvTable { get; set; }
        public string Label { get; set; }
        public string TransMsg { get; set; }
        public string TransNum { get; set; }
    }

    /// <summary>
    /// APMasterId, CustId and RunDate are nullable, so they can be absent while Active keeps its
    /// false default.
    /// </summary>
    public class BillingDetailsAPMasterModel
    {
        public bool Active { get; set; }
        public long? APMasterId { get; set; }
        public long? CustId { get; set; }
        public DateTime? RunDate { get; set; }
        public bool IsController { get; set; }
    }

    /// <summary>
    /// Id is a non-nullable int that reads as 0 when unset, while DiscountConfId is nullable.
    /// </summary>
    public class BillingDetailsConfPaymentTypesModel
    {
        public bool CanEditAmount { get; set; }
        public long? DiscountConfId { get; set; }
        public bool EnableAutopay { get; set; }
        public int Id { get; set; }
        public bool IsBusinessTax { get; set; }
        public bool MultiplePayMethods { get; set; }
        public bool NoOverPayment { get; set; }
        public bool PaidIndividually { get; set; }
        public string PaymentType { get; set; }
    }

    /// <summary>
    /// Unlike most of this file, amounts here are doubles and OrderDate is a DateTime. WalletId is
    /// a string, whereas PendingPaymentModel keeps Wallet_Id as a long.
    /// </summary>
    public class ScheduledPaymentsModel
    {
        public DateTime OrderDate { get; set; }
        public long ConfirmationNumber { get; set; }
        public string AccountNumber { get; set; }
        public long EntityId { get; set; }
        public double TotalAmount { get; set; }
        public string EntityName { get; set; }
        public string WalletId { get; set; }
        public string WalletName { get; set; }
        public string PaymentType { get; set; }
        public long ConfId { get; set; }
        public double TotalTo_Account { get; set; }
        public double TotalPlusFees { get; set; }
        public string BillFirstName { get; set; }
        public string BillLatName { get; set; }
        public string Label { get; set; }
    }

    public class BillingDetailsLinkedAccountModel
    {
        public long AccountId { get; set; }
        public bool Paperless { get; set; }
        public string Tag { get; set; }
    }

    /// <summary>
    /// RunDate and RunTime are separate strings here, whereas BillingDetailsAPMasterModel holds
    /// RunDate as a nullable DateTime.
    /// </summary>
    public class BillingDetailsAPSchedulesModel
    {
        public long APMasterId { get; set; }
        public string RunDate { get; set; }
        public string RunTime { get; set; }
    }

    public class BillingDetailsCustomizationsModel
    {
        public bool AachEnabled { get; set; }
        public bool CanEnterMeterReading { get; set; }
        public string CollectionsMessage { get; set; }
        public string CustomEbillMessage { get; set; }
        public List<StatementMessageModel> CustomMessages { get; set; }
        public BillingDetailsGraphConfigModel GraphConfig { get; set; }
        /// <summary>
        /// RequireBillDisplay is typed object, so its value has no fixed shape at compile time.
        /// </summary>
        public object RequireBillDisplay { get; set; }
    }

    public class BillingDetailsGraphConfigModel
    {
        public string Description { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Per-meter readings tied to one ebill by EbillId. Every reading and date is text.
    /// </summary>
    public class BillingDetailsReadingsModel
    {
        public long EbillId { get; set; }
        public string CurrentReading { get; set; }
        public string UsageReading { get; set; }
        public string MeterName { get; set; }
        public string MeterId { get; set; }
        public string ReadDate { get; set; }
        public string PreviousReading { get; set; }
        public string DMDReading { get; set; }
        public string PrevReadDate { get; set; }
        public string CurrentReadDate { get; set; }
    }

    /// <summary>
    /// Unlike BillingDetailsReadingsModel, these dates are real DateTime values and read as
    /// DateTime.MinValue if never set. The readings stay text.
    /// </summary>
    public class AccountDetailMeterReadingModel
    {
        public string MeterId { get; set; }
        public string Reading { get; set; }
        public DateTime DateRead { get; set; }
        public DateTime PreviousReadDate { get; set; }
        public string PreviousReading { get; set; }
    }

    /// <summary>
    /// Gathers meter ids, a header, a series name and labels together with service-layer
    /// GraphReading items.
    /// </summary>
    public class GraphDataModel
    {
        public List<string> MeterIds { get; set; }
        public string Header { get; set; }
        public string Series { get; set; }
        public List<string> Labels { get; set; }
        public List<JalneTo.Service.Models.Accounts.GraphReading> GraphReadings { get; set; }
    }

    /// <summary>
    /// GraphsActive is a string and not a bool, so whether graphs are active has to be read from
    /// its text.
    /// </summary>
    public class AccountGraphConfigModel
    {
        public string GraphsActive { get; set; }
        public string GraphMeterName { get; set; }
        public string GraphsHeader { get; set; }
    }
}
