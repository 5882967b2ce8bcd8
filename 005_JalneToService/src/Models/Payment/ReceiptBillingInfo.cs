/*
 * Same four contact strings and keys as BillingInformation, kept as a separate type for
 * ProcessSchedulePaymentResponse's billing_information.
 */
using Newtonsoft.Json;
namespace JalneTo.Service.Models.Payment {
    public class ReceiptBillingInfo
    {
        [JsonProperty("first_name")]
        public string first_name { get; set; }
        [JsonProperty("last_name")]
        public string last_name { get; set; }
        [JsonProperty("phone")]
        public string phone { get; set; }
        [JsonProperty("email")]
        public string email { get; set; }
    }
}
