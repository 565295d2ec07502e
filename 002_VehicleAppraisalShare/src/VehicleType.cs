/*
 * Vehicle type id and description read from JSON, offered in drop-downs by Description.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class VehicleType : IDropDownItem
    {
        [JsonProperty("Id")]
        public int Id { get; set; }
        [JsonProperty("Description")]
        public string Description { get; set; }

        public string GetDropDownTitle()
        {
            return Description;
        }
    }
}
