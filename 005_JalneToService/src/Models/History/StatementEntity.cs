/*
 * Entity details nested in a Statement, bound to camelCase keys such as entityId and
 * confPaymentTypes.
 */
using JalneTo.Service.Models.Accounts;

namespace JalneTo.Service.Models.History {
    using System.Collections.Generic;
    
    using Newtonsoft.Json;

    public class StatementEntity
    {
        [JsonProperty("entityId")]
        public long EntityId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("address")]
        public FullAddress Address { get; set; }

        [JsonProperty("logo")]
        public string Logo { get; set; }

        /// <summary>
        /// The property name differs from its key: JSON uses confPaymentTypes, and an absent key
        /// leaves the list null.
        /// </summary>
        [JsonProperty("confPaymentTypes")]
        public List<BillType> BillTypes { get; set; }

        [JsonProperty("allowedPayMethods")]
        public AllowedPayMethods AllowedPayMethods { get; set; }

        /// <summary>
        /// Nullable, so an absent allowPaperless stays null.
        /// </summary>
        [JsonProperty("allowPaperless")]
        public bool? AllowPaperless { get; set; }
    }
}
