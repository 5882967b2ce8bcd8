/*
 * Pairs a shape that submits a verification code string with a response that holds only a verified
 * flag.
 */
namespace JalneTo.Service.Models.Profile
{
    using Newtonsoft.Json;

    public class VerifyMobileNumber
    {
        [JsonProperty("VerificationCode")]
        public string VerificationCode { get; set; }
    }

    public class VerifyMobileNumberResponse
    {
        [JsonProperty("verified")]
        public bool Verified { get; set; }
    }
}
