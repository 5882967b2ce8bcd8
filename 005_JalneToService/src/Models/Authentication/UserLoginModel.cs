/*
 * Newtonsoft.Json models for login and version checks. Token and Session are read from the login
 * reply. Session.ToSessionModel copies the tokens, the email and the temp-login flag into a
 * SessionRepository.UserSessionModel and turns the optional expires_in into an absolute UTC
 * expiry. UserLoginModel and VersionCheckResponse only carry fields.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Authentication
{
    public class Token
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        [JsonProperty("expires_in")]
        public int? ExpiresIn { get; set; }
    }

    public class Session
    {
        private static readonly System.DateTime _unixEpoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        [JsonProperty("token")]
        public Token Token { get; set; }

        [JsonProperty("is_temp_login")]
        public bool IsTempLogin { get; set; }

        /// <summary>
        /// Token must be set, because its members are read without a null check; the email comes
        /// from the caller, not from the reply.
        /// </summary>
        public SessionRepository.UserSessionModel ToSessionModel(string email)
        {
            var model = new SessionRepository.UserSessionModel();
            model.AccessToken = this.Token.AccessToken;
            model.RefreshToken = this.Token.RefreshToken;
            model.Email = email;
            model.IsTempLogin = IsTempLogin;
            if (this.Token.ExpiresIn.HasValue)
            {
                // expires_in is added to the Unix epoch, so it is taken as absolute seconds since
                // the epoch: 3600 gives one hour past the epoch, not one hour from now.
                model.ExpriresAtUTC = _unixEpoch.AddSeconds(this.Token.ExpiresIn.Value);
            }
            else
            {
                // Without expires_in the session gets a 100-second lifetime counted from the
                // current UTC time.
                model.ExpriresAtUTC = System.DateTime.UtcNow.AddSeconds(100);
            }
            return model;
        }
    }

    public class UserLoginModel
    {
        [JsonProperty("Email")]
        public string Email { get; set; }

        [JsonProperty("user_name")]
        public string user_name { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }
    }
    public class VersionCheckResponse
    {
        [JsonProperty("is_valid_version")]
        public bool is_valid_version { get; set; }

        [JsonProperty("current_version")]
        public string current_version { get; set; }
    }
}
