/*
 * Payment processing result with status, totals, billing info, line items and receipt notification
 * targets; its property names repeat the snake_case keys.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
namespace JalneTo.Service.Models.Payment {
        public class ProcessSchedulePaymentResponse
        {
             /// <summary>
             /// entity_id is an int here, while the other models in these files read it as a long.
             /// </summary>
             [JsonProperty("entity_id")]
             public int entity_id { get; set; }
             [JsonProperty("entity_name")]
             public string entity_name { get; set; }
             [JsonProperty("trans_status")]
             public Int64 trans_status { get; set; }
             [JsonProperty("trans_msg")]
             public string trans_msg { get; set; }
             [JsonProperty("trans_num")]
             public string trans_num { get; set; }
             /// <summary>
             /// confirmation_num is a nullable decimal here but a nullable long in History.
             /// </summary>
             [JsonProperty("confirmation_num")]
             public decimal? confirmation_num { get; set; }
             [JsonProperty("total")]
             public decimal total { get; set; }
             [JsonProperty("transaction_date")]
             public string transaction_date { get; set; }
             [JsonProperty("billing_information")]
             public ReceiptBillingInfo billing_information { get; set; }
             [JsonProperty("payment_method")]
             public string payment_method { get; set; }
             /// <summary>
             /// Null when items is absent; each element maps through ReceiptItem.
             /// </summary>
             [JsonProperty("items")]
             public List<ReceiptItem> items { get; set; }
             [JsonProperty("receipt_notifications")]
             public ReceiptNotification receipt_notifications { get; set; }
        }
    }
