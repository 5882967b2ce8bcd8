/*
 * Holds a list of Wallet entries, an EFT blacklist flag, and an AcceptedPayTypes record listing
 * card brands, EFT and a CVV requirement. BillingInfo and FullAddress nest billing details and are
 * reused by CheckoutPaymentMethod, PayMethodResponse and PaymentMethod.
 */
using System.Collections.Generic;

namespace JalneTo.Service.Models.Wallet
{
    public class FullAddress
    {
        [Newtonsoft.Json.JsonProperty("address")]
        public string Address { get; set; }
        [Newtonsoft.Json.JsonProperty("city")]
        public string City { get; set; }
        [Newtonsoft.Json.JsonProperty("state")]
        public string State { get; set; }
        [Newtonsoft.Json.JsonProperty("zip")]
        public string Zip { get; set; }
    }

    /// <summary>
    /// The address fields sit one level down, inside a FullAddress under "address".
    /// </summary>
    public class BillingInfo
    {
        [Newtonsoft.Json.JsonProperty("first_name")]
        public string FirstName { get; set; }

        [Newtonsoft.Json.JsonProperty("last_name")]
        public string LastName { get; set; }

        [Newtonsoft.Json.JsonProperty("business_name")]
        public string BusinessName { get; set; }

        [Newtonsoft.Json.JsonProperty("address")]
        public FullAddress Address { get; set; }

        [Newtonsoft.Json.JsonProperty("phone")]
        public string Phone { get; set; }

        [Newtonsoft.Json.JsonProperty("email")]
        public string Email { get; set; }
    }

    /// <summary>
    /// Without attributes, Newtonsoft uses these snake_case property names as the keys.
    /// </summary>
    public class AcceptedPayTypes
    {
        /// <summary>
        /// An int, so a JSON value above 2147483647 fails to deserialize.
        /// </summary>
        public int entity_id { get; set; }
        public long conf_id { get; set; }
        public bool visa { get; set; }
        public bool mastercard { get; set; }
        public bool discover { get; set; }
        public bool americanexpress { get; set; }
        public bool req_cvv { get; set; }
        public bool eft { get; set; }
        /// <summary>
        /// Typed object, so Newtonsoft stores whatever JSON arrives as a primitive or a raw token.
        /// </summary>
        public object other { get; set; }
    }

    public class GetAvailableWalletResponse
    {
        /// <summary>
        /// A missing key leaves this null, not an empty list.
        /// </summary>
        public List<Wallet> wallets { get; set; }
        public bool is_eft_blacklisted { get; set; }
        public AcceptedPayTypes accepted_pay_types { get; set; }
    }
}
