/*
 * Pairs an old and a new password string under the keys old_password and new_password.
 */
namespace JalneTo.Service.Models.Profile
{
    using Newtonsoft.Json;

    public class ChangePassword
    {
        [JsonProperty("old_password")]
        public string OldPassword { get; set; }

        [JsonProperty("new_password")]
        public string NewPassword { get; set; }
    }
}
