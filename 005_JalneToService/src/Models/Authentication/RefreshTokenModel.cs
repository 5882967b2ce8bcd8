/*
 * Newtonsoft.Json model bundling an access token, a refresh token and an email, all as strings.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Authentication
{
    public class RefreshTokenModel
    {
        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }
    }
}
