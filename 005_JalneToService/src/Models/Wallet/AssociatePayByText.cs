/*
 * Names one pay-by-text link by entity name and account number; wallet responses hold lists of it.
 */
namespace JalneTo.Service.Models.Wallet
{
    using Newtonsoft.Json;

    public class AssociatePayByText
    {
        [JsonProperty("entity_name")]
        public string Entity_Name { get; set; }

        [JsonProperty("account_number")]
        public string Account_Number { get; set; }
    }
}
