/*
 * Holds a single type string read from the JSON type key.
 */
using System;
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class Options
    {
        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
