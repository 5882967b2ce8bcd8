/*
 * Receipt notification targets: one mobile number string and a list of email strings, which is
 * null when absent.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Payment {
    using System.Collections.Generic;
    
    using Newtonsoft.Json;

    public class ReceiptNotification
    {
        [JsonProperty("mobile_number")]
        public string mobile_number { get; set; }

        [JsonProperty("emails")]
        public List<string> emails { get; set; }
    }
}
