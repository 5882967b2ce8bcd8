/*
 * Mirrors a scheduled payment transaction as one flat record. It holds identifiers, five generic
 * pay-data strings, card and billing fields, shipping, tax and handling amounts, gateway result
 * fields, timestamps, and its line items in Items. SchedulePaymentTransItemsModel describes each
 * item, and nearly all of its fields are nullable. Most numeric fields on the transaction itself
 * are not nullable, so a number that was never set reads as 0 rather than null.
 */
using System;
using System.Collections.Generic;

namespace JalneTo.Logic.Models.Payment
{
    public class SchedulePaymentResponseModel
    {
        public long XtransId { get; set; }
        public long sSourceId { get; set; }
        public long PayMethod { get; set; }
        public long EntityId { get; set; }
        public long CustId { get; set; }
        public long WalletId { get; set; }
        public long LinkId { get; set; }
        public string PayData1 { get; set; }
        public string PayData2 { get; set; }
        public string PayData3 { get; set; }
        public string PayData4 { get; set; }
        public string PayData5 { get; set; }
        /// <summary>
        /// Card digits are held only as the first six and the last four, both as text.
        /// </summary>
        public string CcFirstSix { get; set; }
        public string CcLastFour { get; set; }
        /// <summary>
        /// Expiry month and year are strings here, unlike the nullable ints in
        /// AddPaymentMethodModel.CardDetailsModel and the ints in CardModel, so values must be
        /// converted when copied between these models.
        /// </summary>
        public string CcExpMonth { get; set; }
        public string CcExpYear { get; set; }
        public string BillFname { get; set; }
        public string BillLname { get; set; }
        public string BillAddress { get; set; }
        public string BillCity { get; set; }
        public string BillState { get; set; }
        public string BillZip { get; set; }
        public string BillEmail { get; set; }
        public double Tax { get; set; }
        public double Shipping { get; set; }
        public string ShipFname { get; set; }
        public string ShipLname { get; set; }
        public string ShipAddress { get; set; }
        public string ShipCity { get; set; }
        public string ShipState { get; set; }
        public string ShipZip { get; set; }
        public double Handling { get; set; }
        public bool PhoneOrder { get; set; }
        public string UserType { get; set; }
        public long UserId { get; set; }
        public string IpAddr { get; set; }
        public string Notes { get; set; }
        public string FeesRemoved { get; set; }
        /// <summary>
        /// Nullable, as TransNum is, so a transaction without these numbers holds null instead of
        /// 0.
        /// </summary>
        public long? ConfirmationNum { get; set; }

        public double Total { get; set; }
        public double SubTotal { get; set; }
        public long BatchNum { get; set; }
        public string RawPost { get; set; }
        public string RawResult { get; set; }
        public long? TransNum { get; set; }
        public string AuthCode { get; set; }
        public long RefNum { get; set; }
        public long SeqNum { get; set; }
        public string TransMsg { get; set; }
        public long TransStatus { get; set; }
        public long GatewayCfgId { get; set; }
        public long GatewayId { get; set; }
        public string SentToTylerApi { get; set; }

        /// <summary>
        /// The order's date and time are split: OrderDate is a DateTime, while OrderTime is a
        /// separate string.
        /// </summary>
        public DateTime OrderDate { get; set; }

        public string OrderTime { get; set; }

        public DateTime BatchTimestamp { get; set; }

        public DateTime RegisterAdded { get; set; }

        /// <summary>
        /// DepositDate is the only nullable timestamp here; the other three DateTime fields read as
        /// DateTime.MinValue when unset.
        /// </summary>
        public DateTime? DepositDate { get; set; }

        /// <summary>
        /// Null until assigned, and no list is created here, so a caller must check it before
        /// iterating.
        /// </summary>
        public IList<SchedulePaymentTransItemsModel> Items { get; set; }

        public string FeeType { get; set; }
        public long ConvId { get; set; }
    }

    /// <summary>
    /// Every property is nullable, so a value an item lacks reads as null rather than a default.
    /// </summary>
    public class SchedulePaymentTransItemsModel
    {
        public long? TransItemId { get; set; }
        public string InvTable { get; set; }
        public long? InvId { get; set; }
        public string ItemName { get; set; }
        public long? EntityId { get; set; }
        public long? ConfId { get; set; }
        public string ReferenceNum { get; set; }
        public string ReferenceNum2 { get; set; }
        public long? Quantity { get; set; }
        public double? Price { get; set; }
        public double? ExtPrice { get; set; }
        public bool? ImportFileAdd { get; set; }
        public string AssocTable { get; set; }
        public long? AssocTableId { get; set; }
        public bool? Shippable { get; set; }
        public string ShipWeight { get; set; }
        public string ShipStatus { get; set; }
        public string ShipMeth { get; set; }
        public string Notes { get; set; }
        public long? XtransId { get; set; }
        public string SentToTylerApi { get; set; }
        public long? ConvId { get; set; }
        public string FeeType { get; set; }
        public long? ConvFeeConf { get; set; }
        public string LanbevikFeeConf { get; set; }
    }
}
