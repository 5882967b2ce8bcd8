/*
 * Newtonsoft.Json model for chart data: AccountDetailsGraphData carries a header, a series string,
 * axis labels, meter ids and a list of AccountDetailsGraphReading entries, each giving one meter's
 * integer readings and a color string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class AccountDetailsGraphData
    {
        [JsonProperty("meter_ids")]
        public string[] MeterIds { get; set; }

        [JsonProperty("header")]
        public string Header { get; set; }

        [JsonProperty("series")]
        public string Series { get; set; }

        [JsonProperty("labels")]
        public string[] Labels { get; set; }

        [JsonProperty("graph_readings")]
        public IList<AccountDetailsGraphReading> GraphReadings { get; set; }
    }

    public class AccountDetailsGraphReading
    {
        [JsonProperty("meter_id")]
        public string MeterId { get; set; }

        /// <summary>
        /// Integer readings here, unlike the string Reading values in AccountDetailMeterReading.
        /// </summary>
        [JsonProperty("readings")]
        public int[] Readings { get; set; }

        [JsonProperty("graph_color")]
        public string GraphColor { get; set; }
    }
}
