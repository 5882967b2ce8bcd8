/*
 * Groups bank accounts (Eft) and cards (Card) in two lists, next to an EFT blacklist flag.
 */
namespace JalneTo.Service.Models.Wallet
{
    using System.Collections.Generic;

    using Newtonsoft.Json;

    public class PaymentMethods
    {
        /// <summary>
        /// Newtonsoft fills IList with a List, and absent keys leave null.
        /// </summary>
        [JsonProperty("eft")]
        public IList<Eft> Eft { get; set; }

        [JsonProperty("card")]
        public IList<Card> Card { get; set; }

        [JsonProperty("is_eft_blacklisted")]
        public bool IsEftBlacklisted { get; set; }
    }
}
