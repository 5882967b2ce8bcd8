/*
 * Describes one auto-pay link of a wallet: its account number, entity, conf_id and payment type,
 * plus primary-method and blacklist flags. GetWalletresponse and PayMethodResponse hold lists of
 * it.
 */
namespace JalneTo.Service.Models.Wallet
{
    using Newtonsoft.Json;

    public class AssociateAutopay
    {
        [JsonProperty("is_primary_payment_method")]
        public bool IsPrimaryPaymentMethod { get; set; }

        /// <summary>
        /// Read as a long here, while AssocAutoPay reads the same key as a string.
        /// </summary>
        [JsonProperty("ap_master_id")]
        public long ApMasterId { get; set; }

        [JsonProperty("account_number")]
        public string AccountNumber { get; set; }

        [JsonProperty("payment_type")]
        public string PaymentType { get; set; }

        [JsonProperty("entity_name")]
        public string EntityName { get; set; }

        [JsonProperty("entity_id")]
        public long EntityId { get; set; }

        [JsonProperty("conf_id")]
        public int ConfId { get; set; }

        [JsonProperty("is_account_blacklisted")]
        public bool IsAccountBlackListed { get; set; }
    }
}
