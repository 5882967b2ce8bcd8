/*
 * Fee details read by Newtonsoft.Json from snake_case keys, with separate eft and cc description
 * strings beside the general one.
 */
using Newtonsoft.Json;
namespace JalneTo.Service.Models.Payment {
    public class FeeDisclosure
    {
        [JsonProperty("amount")]
        public double Amount { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("eft_fee_description")]
        public string EftFeeDescription { get; set; }

        [JsonProperty("cc_fee_description")]
        public string CcFeeDescription { get; set; }

        [JsonProperty("fee_info_text")]
        public string FeeInfoText { get; set; }

        [JsonProperty("rev_neutral_description")]
        public string RevNeutralDescription { get; set; }

        /// <summary>
        /// This is a decimal, unlike the double Amount, so the two differ in type when compared.
        /// </summary>
        [JsonProperty("transaction_limit")]
        public decimal TransactionLimit { get; set; }

        [JsonProperty("is_xbp_fee")]
        public bool IsXbpFee { get; set; }

        /// <summary>
        /// This is an int, not a bool; its range is not constrained here.
        /// </summary>
        [JsonProperty("autopay")]
        public int Autopay { get; set; }
    }
}
