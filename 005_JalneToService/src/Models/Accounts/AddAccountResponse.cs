/*
 * Newtonsoft.Json model carrying the long account id from the account_id key.
 */
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class AddAccountResponse 
    {
        [JsonProperty("account_id")]
        public long AccountId { get; set; }
    }
}
