/*
 * Holds raw payment data bytes plus instrument name, network, transaction identifier, payment type
 * and activation state strings.
 */
namespace JalneTo.Service.Models.Wallet
{
    using Newtonsoft.Json;

    public class PaymentToken
    {
        /// <summary>
        /// Newtonsoft writes and reads a byte[] as a base64 string.
        /// </summary>
        [JsonProperty("Payment_Data")]
        public byte[] PaymentData { get; set; }

        [JsonProperty("PaymentInstrument_Name")]
        public string PaymentInstrumentName { get; set; }

        [JsonProperty("Payment_Network")]
        public string PaymentNetwork { get; set; }

        [JsonProperty("Transaction_Identifier")]
        public string TransactionIdentifier { get; set; }

        [JsonProperty("Payment_Type")]
        public string PaymentType { get; set; }

        [JsonProperty("Activation_State")]
        public string ActivationState { get; set; }
    }
}
