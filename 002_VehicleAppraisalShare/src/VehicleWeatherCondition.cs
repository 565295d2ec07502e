/*
 * Weather condition option read from JSON, with "StatusId" read into Status.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class VehicleWeatherCondition
    {
        [JsonProperty("Id")]
        public int Id { get; set; }
        [JsonProperty("Description")]
        public string Description { get; set; }
        [JsonProperty("StatusId")]
        public int Status { get; set; }
    }
}
