/*
 * Four-field reply read through Newtonsoft.Json; RunDate is nullable, so an absent run_date stays
 * null, while an absent amount leaves Amount at 0.
 */
using System;
using Newtonsoft.Json;

namespace JalneTo.Service.Models.AutoPay {
    public class ActivateAutopayResponse
    {
        [JsonProperty("autopay_id")]
        public long AutopayId { get; set; }

        [JsonProperty("run_date")]
        public DateTime? RunDate { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
