/*
 * Warranty option read from JSON, optionally tied to a make through a nullable MakeId. The
 * drop-down label is WarrantyCode rather than Description.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class VehicleWarranty : IDropDownItem
    {
        [JsonProperty("Id")]
        public int Id { get; set; }
        [JsonProperty("WarrantyCode")]
        public string WarrantyCode { get; set; }
        [JsonProperty("Description")]
        public string Description { get; set; }
        [JsonProperty("MakeId")]
        public int? MakeId { get; set; }

        public string GetDropDownTitle()
        {
            return WarrantyCode;
        }
    }
}
