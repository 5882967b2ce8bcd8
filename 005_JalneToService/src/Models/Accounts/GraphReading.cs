/*
 * JSON shape for one meter's graph data, mapped from snake_case keys through Newtonsoft
 * JsonProperty attributes. Only the readings series is numeric; the dates, single readings, usage
 * and names are kept as strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace JalneTo.Service.Models.Accounts
{
    public class GraphReading
    {
        [JsonProperty("meter_id")]
        public string MeterId { get; set; }

        /// <summary>
        /// The series is whole numbers, while the single readings and dates below stay strings, so
        /// any parsing or formatting of those is left to callers.
        /// </summary>
        [JsonProperty("readings")]
        public IList<int> Readings { get; set; }

        [JsonProperty("graph_color")]
        public string GraphColor { get; set; }

        [JsonProperty("meter_name")]
        public string MeterName { get; set; }

        /// <summary>
        /// Dates arrive as strings and are not converted to DateTime, so their format is whatever
        /// the server sends.
        /// </summary>
        [JsonProperty("previous_read_date")]
        public string PreviousReadDate { get; set; }

        [JsonProperty("current_read_date")]
        public string CurrentReadDate { get; set; }

        [JsonProperty("previous_reading")]
        public string PreviousReading { get; set; }

        [JsonProperty("current_reading")]
        public string CurrentReading { get; set; }

        /// <summary>
        /// Usage is also a string, and nothing here computes it from the previous and current
        /// readings.
        /// </summary>
        [JsonProperty("usage_reading")]
        public string UsageReading { get; set; }

        [JsonProperty("graph_meter_name")]
        public string GraphMeterName { get; set; }

        [JsonProperty("grid_meter_name")]
        public string GridMeterName { get; set; }
    }
}
