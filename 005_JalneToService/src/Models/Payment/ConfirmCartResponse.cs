/*
 * Cart confirmation reply that nests fee and discount details, a PaymentMethods value from the
 * wallet models, billing info and a disclaimer, all mapped from snake_case keys.
 */
using Newtonsoft.Json;
using JalneTo.Service.Models.Wallet;

namespace JalneTo.Service.Models.Payment {
    public class ConfirmCartResponse
    {
        /// <summary>
        /// Discount and Fee share the FeeDisclosure shape but come from separate keys.
        /// </summary>
        [JsonProperty("discount")]
        public FeeDisclosure Discount { get; set; }

        [JsonProperty("fee")]
        public FeeDisclosure Fee { get; set; }

        [JsonProperty("payment_method")]
        public PaymentMethods PaymentMethod { get; set; }

        [JsonProperty("billing_info")]
        public ConfirmCartBillingInfo BillingInfo { get; set; }

        /// <summary>
        /// Amount and Total are nullable, so either stays null when its key is absent.
        /// </summary>
        [JsonProperty("amount")]
        public double? Amount { get; set; }

        [JsonProperty("total")]
        public double? Total { get; set; }

        [JsonProperty("disclaimer")]
        public Disclaimer Disclaimer { get; set; }

        [JsonProperty("due_date")]
        public string Due_Date { get; set; }

        [JsonProperty("is_autopay")]
        public bool Is_Autopay { get; set; }
    }        
}
