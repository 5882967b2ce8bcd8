/*
 * Newtonsoft.Json model for a titled table: header strings plus Values, a jagged array whose inner
 * arrays are rows of cell objects, each cell holding one string value.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class AccountCustomData
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("headers")]
        public IList<string> Headers { get; set; }

        [JsonProperty("values")]
        public AccountCustomValues[][] Values { get; set; }
    }

    public class AccountCustomValues
    {
        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
