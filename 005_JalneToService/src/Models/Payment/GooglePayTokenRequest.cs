/*
 * Carries one Google Pay token string under the google_pay_token key.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Payment {
    public class GooglePayTokenRequest
    {
        [JsonProperty("google_pay_token")]
        public string google_pay_token { get; set; }
    }
}
