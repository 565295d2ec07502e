/*
 * VIN lookup result read from JSON. Several keys differ from the property names: for example,
 * "ModelTypeID" fills Model and "DmsMakeDescription" fills MakeDescription.
 */
using System;
using Newtonsoft.Json;
using SQLite;

namespace VehicleAppraisal.Share
{
    public class VinLink
    {
        [JsonProperty("BodyStyle")]
        public int? BodyStyleId { get; set; }
        [JsonProperty("DmsMakeDescription")]
        public string MakeDescription { get; set; }
        [JsonProperty("RegoNo")]
        public string RegoNumber { get; set; }
        [JsonProperty("Vin")]
        public string Vin { get; set; }
        [JsonProperty("ModelTypeID")]
        public string Model { get; set; }
        [JsonProperty("Description")]
        public string Description { get; set; }
        [JsonProperty("Transmission")]
        public string Transmission { get; set; }
        [JsonProperty("ReleasedDate")]
        public DateTime? ReleasedDate { get; set; }
        /// <summary>
        /// This flag is neither sent in JSON nor stored in SQLite, so it is set in memory only.
        /// </summary>
        [JsonIgnore, Ignore]
        public bool IsSelected { get; set; }
    }
}
