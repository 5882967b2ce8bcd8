/*
 * Holds a single type string read from the JSON type key.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class MessageOptions
    {
        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
