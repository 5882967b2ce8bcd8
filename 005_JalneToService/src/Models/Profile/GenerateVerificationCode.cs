/*
 * Defines two shapes. The first sends a mobile number with an Android flag. The second reads
 * whether a code was sent, its digit count, its lifetime in minutes, a duplicate-number flag and a
 * message.
 */
namespace JalneTo.Service.Models.Profile
{
    using Newtonsoft.Json;

    public class GenerateVerificationCode
    {
        /// <summary>
        /// The key "MobileNumber" is PascalCase, while "is_android" below is snake_case.
        /// </summary>
        [JsonProperty("MobileNumber")]
        public string MobileNumber { get; set; }

        [JsonProperty("is_android")]
        public bool Is_Android { get; set; }
    }

    public class GenerateVerificationCodeResponse
    {
        [JsonProperty("verification_code_sent")]
        public bool VerificationCodeSent { get; set; }

        [JsonProperty("number_of_digits")]
        public int NumberOfDigits { get; set; }

        /// <summary>
        /// An absent key and an explicit 0 both read as 0.
        /// </summary>
        [JsonProperty("expire_in_minutes")]
        public int ExpireInMinutes { get; set; }

        [JsonProperty("duplicate_mobile_number")]
        public bool DuplicateMobileNumber { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
