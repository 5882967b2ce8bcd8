/*
 * Four contact strings whose property names already equal their JSON keys, so the attributes only
 * restate the mapping.
 */
using Newtonsoft.Json;
namespace JalneTo.Service.Models.Payment {
    public class BillingInformation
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
