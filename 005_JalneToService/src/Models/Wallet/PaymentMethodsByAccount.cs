/*
 * Lists accounts, each identified by account number, entity_id and conf_id, all read as strings.
 */
namespace JalneTo.Service.Models.Wallet
{
    using System.Collections.Generic;

    using Newtonsoft.Json;

    public class PayMethodsByAccount
    {
        [JsonProperty("account_number")]
        public string AccountNumber { get; set; }

        /// <summary>
        /// Strings here, so a numeric JSON value such as 7 arrives as "7".
        /// </summary>
        [JsonProperty("entity_id")]
        public string EntityId { get; set; }

        [JsonProperty("conf_id")]
        public string ConfId { get; set; }
    }

    public class AccountsList
    {
        /// <summary>
        /// No attribute, so the key is "accounts".
        /// </summary>
        public List<PayMethodsByAccount> accounts { get; set; }
    }
}
