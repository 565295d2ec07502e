/*
 * Outline image style kept in both SQLite and JSON. Its Id is a string, and "ImagePath" maps to
 * WatermarkImage.
 */
using SQLite;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class VehicleShadedOutlineStyle
    {
        [JsonProperty("Id")]
        public string Id { get; set; }
        [JsonProperty("CompanyId")]
        public int CompanyId { get; set; }
        [JsonProperty("Description")]
        public string Description { get; set; }
        [JsonProperty("ImagePath")]
        public string WatermarkImage { get; set; }
        /// <summary>
        /// These fields are in JSON but not in the SQLite table.
        /// </summary>
        [Ignore, JsonProperty("Image")]
        public string ImageData { get; set; }
        [Ignore, JsonProperty("IsUpdateImage")]
        public bool IsUpdateImage { get; set; }

        /// <summary>
        /// Local-only fields: they are excluded from both JSON and the SQLite table, so no load
        /// ever restores them.
        /// </summary>
        [JsonIgnore, Ignore]
        public bool IsHeroImage { get; set; }
        [JsonIgnore, Ignore]
        public string ImageUrl { get; set; }
        [JsonIgnore, Ignore]
        public string ImageLocalUrl { get; set; }
        [JsonIgnore, Ignore]
        public string ImageDescription { get; set; }
        [JsonIgnore, Ignore]
        public bool IsEdit { get; set; }
    }
}
