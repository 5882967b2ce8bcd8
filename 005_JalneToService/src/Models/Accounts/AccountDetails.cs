/*
 * Newtonsoft.Json model of an account's name, business and address fields plus its ebill id; every
 * field except the id is a string, and each is null when its key is absent.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class AccountDetails
    {
        [JsonProperty("ebill_id")]
        public long EbillId { get; set; }

        [JsonProperty("account_address1")]
        public string AccountAddress { get; set; }

        /// <summary>
        /// Read from and written to the JSON key service_address2, even though the property name
        /// follows AccountAddress.
        /// </summary>
        [JsonProperty("service_address2")]
        public string AccountAddress2 { get; set; }

        [JsonProperty("city")]
        public string AccountCity { get; set; }

        [JsonProperty("state")]
        public string AccountState { get; set; }

        [JsonProperty("zip")]
        public string AccountZip { get; set; }

        [JsonProperty("business_name")]
        public string BusinessName { get; set; }

        [JsonProperty("service_address")]
        public string ServiceAddress { get; set; }

        [JsonProperty("cust_name")]
        public string CustomerName { get; set; }

        [JsonProperty("account_text")]
        public string AccountText { get; set; }
    }
}
