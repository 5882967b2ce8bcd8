/*
 * Newtonsoft.Json model of graph settings; all three fields, even graph_active, are strings, so
 * values are kept as sent.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class AccountGraphConfig
    {
        [JsonProperty("graph_active")]
        public string GraphsActive { get; set; }

        [JsonProperty("graph_meter_name")]
        public string GraphMeterName { get; set; }

        [JsonProperty("graph_header")]
        public string GraphsHeader { get; set; }
    }
}
