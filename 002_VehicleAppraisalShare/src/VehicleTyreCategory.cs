/*
 * Tyre category read from JSON. TyreConditionId is JsonIgnore, so it stays null until code sets
 * it.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class VehicleTyreCategory
    {
        [JsonProperty("Id")]
        public int CategoryId { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonIgnore]
        public int? TyreConditionId { get; set; }
    }
}
