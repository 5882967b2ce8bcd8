/*
 * Two shapes that Newtonsoft.Json fills from snake_case keys: SchedulePaymentResponse, one
 * transaction with its payment, card, billing, shipping, gateway, batch and date details, and
 * SchedulePaymentTransItems, the rows of its Items list. On the parent most numbers and dates are
 * non-nullable, so a missing key leaves 0 or DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
namespace JalneTo.Service.Models.Payment {
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class SchedulePaymentResponse
    {
        [JsonProperty("xtrans_id")]
        public long XtransId { get; set; }

        /// <summary>
        /// The C# name is sSourceId with a leading s, while the key is source_id; code must use the
        /// property name as written.
        /// </summary>
        [JsonProperty("source_id")]
        public long sSourceId { get; set; }

        /// <summary>
        /// pay_method is a number here, while History reads the same key as a string.
        /// </summary>
        [JsonProperty("pay_method")]
        public long PayMethod { get; set; }

        [JsonProperty("entity_id")]
        public long EntityId { get; set; }

        [JsonProperty("cust_id")]
        public long CustId { get; set; }

         [JsonProperty("wallet_id")]
        public long WalletId { get; set; }

        [JsonProperty("link_id")]
        public long LinkId { get; set; }

        /// <summary>
        /// The five paydata strings are stored as opaque text; nothing here parses them.
        /// </summary>
        [JsonProperty("paydata1")]
        public string PayData1 { get; set; }

        [JsonProperty("paydata2")]
        public string PayData2 { get; set; }

        [JsonProperty("paydata3")]
        public string PayData3 { get; set; }

        [JsonProperty("paydata4")]
        public string PayData4 { get; set; }

        [JsonProperty("paydata5")]
        public string PayData5 { get; set; }

        /// <summary>
        /// The card digits are strings, so a JSON string such as 0123 keeps its leading zero.
        /// </summary>
        [JsonProperty("cc_first_six")]
        public string CcFirstSix { get; set; }

        [JsonProperty("cc_last_four")]
        public string CcLastFour { get; set; }

        /// <summary>
        /// Expiration month and year are strings with no range check.
        /// </summary>
        [JsonProperty("cc_exp_month")]
        public string CcExpMonth { get; set; }

        [JsonProperty("cc_exp_year")]
        public string CcExpYear { get; set; }

        /// <summary>
        /// The bill_ fields and the later ship_ fields are separate name-and-address sets; neither
        /// is copied into the other here.
        /// </summary>
        [JsonProperty("bill_fname")]
        public string BillFname { get; set; }

        [JsonProperty("bill_lname")]
        public string BillLname { get; set; }

        [JsonProperty("bill_address")]
        public string BillAddress { get; set; }

        [JsonProperty("bill_city")]
        public string BillCity { get; set; }

        [JsonProperty("bill_state")]
        public string BillState { get; set; }

        [JsonProperty("bill_zip")]
        public string BillZip { get; set; }

        [JsonProperty("bill_phone")]
        public string BillPhone { get; set; }

        [JsonProperty("bill_email")]
        public string BillEmail { get; set; }

        /// <summary>
        /// Tax, Shipping and Handling are stored as received; no code here adds them into SubTotal
        /// or Total.
        /// </summary>
        [JsonProperty("tax")]
        public double Tax { get; set; }

        [JsonProperty("shipping")]
        public double Shipping { get; set; }

        [JsonProperty("ship_fname")]
        public string ShipFname { get; set; }

        [JsonProperty("ship_lname")]
        public string ShipLname { get; set; }

        [JsonProperty("ship_address")]
        public string ShipAddress { get; set; }

        [JsonProperty("ship_city")]
        public string ShipCity { get; set; }

        [JsonProperty("ship_state")]
        public string ShipState { get; set; }

        [JsonProperty("ship_zip")]
        public string ShipZip { get; set; }

        [JsonProperty("handling")]
        public double Handling { get; set; }

        /// <summary>
        /// A missing phone_order reads as false.
        /// </summary>
        [JsonProperty("phone_order")]
        public bool PhoneOrder { get; set; }

        [JsonProperty("user_type")]
        public string UserType { get; set; }

        [JsonProperty("user_id")]
        public long UserId { get; set; }

        [JsonProperty("ip_addr")]
        public string IpAddr { get; set; }

        [JsonProperty("notes")]
        public string Notes { get; set; }

        /// <summary>
        /// This is a string, not a bool, so its contents are passed through as sent.
        /// </summary>
        [JsonProperty("fees_removed")]
        public string FeesRemoved { get; set; }

        /// <summary>
        /// Nullable, so an absent confirmation_num stays null rather than 0.
        /// </summary>
        [JsonProperty("confirmation_num")]
        public long? ConfirmationNum { get; set; }

        [JsonProperty("total")]
        public double Total { get; set; }

        [JsonProperty("subtotal")]
        public double SubTotal { get; set; }

        [JsonProperty("batch_num")]
        public long BatchNum { get; set; }

        /// <summary>
        /// raw_post and raw_result are free-form strings kept verbatim.
        /// </summary>
        [JsonProperty("raw_post")]
        public string RawPost { get; set; }

        [JsonProperty("raw_result")]
        public string RawResult { get; set; }

        /// <summary>
        /// Here trans_num is a nullable long, while History and ProcessSchedulePaymentResponse read
        /// it as a string.
        /// </summary>
        [JsonProperty("trans_num")]
        public long? TransNum { get; set; }

        [JsonProperty("auth_code")]
        public string AuthCode { get; set; }

        [JsonProperty("ref_num")]
        public long RefNum { get; set; }

        [JsonProperty("seq_num")]
        public long SeqNum { get; set; }

        [JsonProperty("trans_msg")]
        public string TransMsg { get; set; }

        /// <summary>
        /// A long status code, matching the Int64 trans_status of ProcessSchedulePaymentResponse.
        /// </summary>
        [JsonProperty("trans_status")]
        public long TransStatus { get; set; }

        [JsonProperty("gateway_cfg_id")]
        public long GatewayCfgId { get; set; }

        [JsonProperty("gateway_id")]
        public long GatewayId { get; set; }

        /// <summary>
        /// This is a string, not a bool; the row type carries a key of the same name.
        /// </summary>
        [JsonProperty("sent_to_tyler_api")]
        public string SentToTylerApi { get; set; }

        /// <summary>
        /// Non-nullable, unlike SchedulePayment.OrderDate, so a missing order_date leaves
        /// DateTime.MinValue; the time of day arrives separately as OrderTime text.
        /// </summary>
        [JsonProperty("order_date")]
        public DateTime OrderDate { get; set; }

        [JsonProperty("order_time")]
        public string OrderTime { get; set; }

        [JsonProperty("batch_timestamp")]
        public DateTime BatchTimestamp { get; set; }

        [JsonProperty("register_added")]
        public DateTime RegisterAdded { get; set; }

        /// <summary>
        /// Unlike the other dates here, this is nullable, so an absent deposit_date stays null.
        /// </summary>
        [JsonProperty("deposit_date")]
        public DateTime? DepositDate { get; set; }

        /// <summary>
        /// Null when items is absent and empty for [], so code reading it must handle both.
        /// </summary>
        [JsonProperty("items")]
        public List<SchedulePaymentTransItems> Items { get; set; }

        [JsonProperty("fee_type")]
        public string FeeType { get; set; }

        [JsonProperty("conv_id")]
        public long ConvId { get; set; }
    }

    /// <summary>
    /// One row of the Items list. Every number, flag and price is nullable, and the row's
    /// entity_id, conf_id, xtrans_id, conv_id and fee_type are read per row; nothing here checks
    /// them against the parent.
    /// </summary>
    public class SchedulePaymentTransItems
    {
        [JsonProperty("trans_item_id")]
        public long? TransItemId { get; set; }

        /// <summary>
        /// inv_table and inv_id form a table-name-plus-id pair; nothing checks that both are set.
        /// </summary>
        [JsonProperty("inv_table")]
        public string InvTable { get; set; }

        [JsonProperty("inv_id")]
        public long? InvId { get; set; }

        [JsonProperty("item_name")]
        public string ItemName { get; set; }

        [JsonProperty("entity_id")]
        public long? EntityId { get; set; }

        [JsonProperty("conf_id")]
        public long? ConfId { get; set; }

        [JsonProperty("reference_num")]
        public string ReferenceNum { get; set; }

        [JsonProperty("reference_num2")]
        public string ReferenceNum2 { get; set; }

        /// <summary>
        /// Quantity, Price and ExtPrice are kept as given: quantity 2, price 5.00 and ext_price
        /// 9.00 stay those three values, since nothing multiplies them here.
        /// </summary>
        [JsonProperty("quantity")]
        public long? Quantity { get; set; }

        [JsonProperty("price")]
        public double? Price { get; set; }

        [JsonProperty("ext_price")]
        public double? ExtPrice { get; set; }

        [JsonProperty("import_file_add")]
        public bool? ImportFileAdd { get; set; }

        /// <summary>
        /// assoc_table and assoc_table_id pair the same way as inv_table and inv_id.
        /// </summary>
        [JsonProperty("assoc_table")]
        public string AssocTable { get; set; }

        [JsonProperty("assoc_table_id")]
        public long? AssocTableId { get; set; }

        [JsonProperty("shippable")]
        public bool? Shippable { get; set; }

        /// <summary>
        /// The weight is text, not a number, alongside the nullable Shippable flag.
        /// </summary>
        [JsonProperty("ship_weight")]
        public string ShipWeight { get; set; }

        [JsonProperty("ship_status")]
        public string ShipStatus { get; set; }

        [JsonProperty("ship_meth")]
        public string ShipMeth { get; set; }

        [JsonProperty("notes")]
        public string Notes { get; set; }

        [JsonProperty("xtrans_id")]
        public long? XtransId { get; set; }

        [JsonProperty("sent_to_tyler_api")]
        public string SentToTylerApi { get; set; }

        [JsonProperty("conv_id")]
        public long? ConvId { get; set; }

        [JsonProperty("fee_type")]
        public string FeeType { get; set; }

        /// <summary>
        /// conv_fee_conf is a nullable long, while xbp_fee_conf is a string.
        /// </summary>
        [JsonProperty("conv_fee_conf")]
        public long? ConvFeeConf { get; set; }

        [JsonProperty("xbp_fee_conf")]
        public string XbpFeeConf { get; set; }
    }
}
