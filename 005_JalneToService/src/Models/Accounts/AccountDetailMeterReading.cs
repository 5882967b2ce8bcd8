/*
 * Newtonsoft.Json model for one meter reading and the reading before it; the readings are kept as
 * strings, while both read dates are non-nullable DateTime values.
 */
using System;
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class AccountDetailMeterReading
    {
        [JsonProperty("meter_id")]
        public string MeterId { get; set; }

        [JsonProperty("reading")]
        public string Reading { get; set; }

        [JsonProperty("date_read")]
        public DateTime DateRead { get; set; }

        [JsonProperty("previous_read_date")]
        public DateTime PreviousReadDate { get; set; }

        [JsonProperty("previous_reading")]
        public string PreviousReading { get; set; }
    }
}
