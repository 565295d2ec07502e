/*
 * Condition record mapped from the JSON keys Id, Description and StatusId, with no behaviour of
 * its own.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class VehicleCondition
    {
        [JsonProperty("Id")]
        public int Id { get; set; }
        [JsonProperty("Description")]
        public string Description { get; set; }
        [JsonProperty("StatusId")]
        public int StatusId { get; set; }
    }
}
