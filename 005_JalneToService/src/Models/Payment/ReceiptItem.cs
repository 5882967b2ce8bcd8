/*
 * One receipt line: a description, an ebill_id that stays null when absent, and a decimal amount.
 */
using Newtonsoft.Json;
using System;

namespace JalneTo.Service.Models.Payment {
    public class ReceiptItem
    {
        [JsonProperty("item_description")]
        public string item_description { get; set; }
        [JsonProperty("ebill_id")]
        public Int64? ebill_id { get; set; }
        [JsonProperty("amount")]
        public decimal amount { get; set; }
    }
}
