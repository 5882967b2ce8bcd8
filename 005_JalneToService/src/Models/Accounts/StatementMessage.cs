/*
 * JSON shape for one statement message: its text, a value string, and a nested options object
 * carrying a type.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class StatementMessage
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// Nested MessageOptions, so it is null when the JSON omits options.
        /// </summary>
        [JsonProperty("options")]
        public MessageOptions Options { get; set; }
        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
