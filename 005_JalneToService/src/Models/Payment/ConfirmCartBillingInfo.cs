/*
 * Five strings for a billing name and postal address; each is null when its key is missing, and
 * none is validated here.
 */
using Newtonsoft.Json;
namespace JalneTo.Service.Models.Payment {
    public class ConfirmCartBillingInfo
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("zip")]
        public string Zip { get; set; }
    }
}
