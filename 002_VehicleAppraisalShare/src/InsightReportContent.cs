/*
 * One report row that pairs a vehicle's Vin with its estimated and actual prices, both held as
 * double.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class InsightReportContent
    {
        [JsonProperty("Vin")]
        public string Vin { get; set; }

        [JsonProperty("EstimationPrice")]
        public double EstimationPrice { get; set; }

        [JsonProperty("ActualPrice")]
        public double ActualPrice { get; set; }
    }
}
