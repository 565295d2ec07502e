/*
 * Upholstery type option read from JSON. "StatusId" lands in Status, and the drop-down label is
 * Description, which is null if absent.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class VehicleUpholsteryType : IDropDownItem
    {
        [JsonProperty("Id")]
        public int Id { get; set; }
        [JsonProperty("Description")]
        public string Description { get; set; }
        [JsonProperty("StatusId")]
        public int Status { get; set; }

        public string GetDropDownTitle()
        {
            return Description;
        }
    }
}
