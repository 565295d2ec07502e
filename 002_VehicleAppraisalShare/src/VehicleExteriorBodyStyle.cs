/*
 * Exterior body style read from JSON, with "ImagePath" mapped to ImageUrl; drop-downs show it by
 * its Description.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class VehicleExteriorBodyStyle : IDropDownItem
    {
        /// <summary>
        /// Fixed BodyStyleId value named for the 4-door style.
        /// </summary>
        public const int IdOf4DoorsBodyStyle = 1;

        [JsonProperty("Id")]
        public int BodyStyleId { get; set; }
        [JsonProperty("Description")]
        public string Description { get; set; }
        [JsonProperty("ImagePath")]
        public string ImageUrl { get; set; }

        public string GetDropDownTitle()
        {
            return Description;
        }
    }
}
