/*
 * Newtonsoft.Json model of an entity's numeric id, display name and public phone number, used as
 * AccountDetailsWithPayment.Entity.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class AccountDetailsEntity
    {
        [JsonProperty("entity_id")]
        public long EntityId { get; set; }

        [JsonProperty("entity_name")]
        public string EntityName { get; set; }

        [JsonProperty("public_phone")]
        public string PublicPhone { get; set; }
    }
}
