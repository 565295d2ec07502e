/*
 * Vehicle make for drop-downs; its Id is read from the JSON key "MakeId", not "Id".
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class VehicleMake : IDropDownItem
    {
        [JsonProperty("MakeId")]
        public int Id { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        public string GetDropDownTitle()
        {
            return Description;
        }
    }
}
