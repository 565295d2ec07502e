/*
 * Fuel type id and description pair read from JSON, with no logic.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class VehicleFuelType
    {
        [JsonProperty("Id")]
        public int Id { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }
    }
}
