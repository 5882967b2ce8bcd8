/*
 * Newtonsoft.Json model holding terms and conditions text as a single string.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Authentication
{
    public class Terms_And_Conditions
    {
        [JsonProperty("terms_and_conditions")]
        public string TermsAndConditions { get; set; }
    }
}
