/*
 * Holds a checkout result: two fee disclosures, the amount, the payment method used, two auto-pay
 * flags and a confirmation number.
 */
namespace JalneTo.Service.Models.Payment
{
    using Newtonsoft.Json;

    public class CheckoutCartResponse
    {
        [JsonProperty("fee")]
        public FeeDisclosure Fee { get; set; }

        [JsonProperty("xbpFee")]
        public FeeDisclosure XBPFee { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }

        [JsonProperty("payment_method")]
        public CheckoutPaymentMethod PaymentMethod { get; set; }

        [JsonProperty("auto_pay_enabled")]
        public bool AutoPayEnabled { get; set; }

        [JsonProperty("can_have_auto_pay")]
        public bool CanHaveAutoPay { get; set; }

        /// <summary>
        /// The JSON key "confirmation_num" fills the property named TransactionId, so renaming the
        /// property leaves the wire key unchanged.
        /// </summary>
        [JsonProperty("confirmation_num")]
        public long TransactionId { get; set; }
    }
}
