/*
 * Wraps one string, read and written under the JSON key "email".
 */
namespace JalneTo.Service.Models.Profile
{
    using Newtonsoft.Json;

    public class ChangeEmail
    {
        [JsonProperty("email")]
        public string Email { get; set; }
    }
}
