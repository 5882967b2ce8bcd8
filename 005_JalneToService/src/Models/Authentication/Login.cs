/*
 * Newtonsoft.Json model of login fields: credentials, mobile number, new and one-time passwords,
 * and a platform flag.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Authentication
{
    public class Login
    {
        /// <summary>
        /// The keys Email and Password are capitalized; Newtonsoft matches names case-insensitively
        /// when reading but writes them exactly as given.
        /// </summary>
        [JsonProperty("Email")]
        public string Email { get; set; }

        [JsonProperty("Password")]
        public string Password { get; set; }

        [JsonProperty("mobile_number")]
        public string Mobile_Number { get; set; }

        [JsonProperty("new_password")]
        public string NewPassword { get; set; }

        [JsonProperty("one_time_password")]
        public string OneTimePassword { get; set; }

        [JsonProperty("is_android")]
        public bool Is_Android { get; set; }
    }
}
