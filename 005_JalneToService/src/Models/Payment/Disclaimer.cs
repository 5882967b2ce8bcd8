/*
 * Holds one string, the terms_and_conditions text, as received.
 */
using Newtonsoft.Json;
namespace JalneTo.Service.Models.Payment {
    public class Disclaimer
    {
       
        [JsonProperty("terms_and_conditions")]
        public string TermsAndConditions { get; set; }
    }
}
