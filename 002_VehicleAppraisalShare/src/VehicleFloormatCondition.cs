/*
 * Floor mat condition option read from JSON. The drop-down shows its Description, which is null if
 * the JSON omits that key.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class VehicleFloormatCondition : IDropDownItem
    {
        [JsonProperty("Id")]
        public int Id { get; set; }
        [JsonProperty("Description")]
        public string Description { get; set; }
        [JsonProperty("StatusId")]
        public int StatusId { get; set; }

        public string GetDropDownTitle()
        {
            return Description;
        }
    }
}
