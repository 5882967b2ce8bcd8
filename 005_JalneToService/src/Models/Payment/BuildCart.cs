/*
 * Serializes to a three-key JSON object that pairs an account number with its entity_id and
 * conf_id.
 */
namespace JalneTo.Service.Models.Payment
{
    using Newtonsoft.Json;

    public class BuildCart
    {
        [JsonProperty("entity_id")]
        public long EntityId { get; set; }

        [JsonProperty("conf_id")]
        public int ConfId { get; set; }

        [JsonProperty("account_number")]
        public string AccountNumber { get; set; }
    }
}
