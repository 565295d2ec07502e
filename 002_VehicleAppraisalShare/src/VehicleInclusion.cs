/*
 * Inclusion entry loaded from JSON with an optional default price, plus the working fields
 * IsIncluded, Price, InclusionDescription and IsEdit.
 */
using Newtonsoft.Json;
using SQLite;

namespace VehicleAppraisal.Share
{
    public class VehicleInclusion
    {
        [JsonProperty("Id")]
        public int Id { get; set; }
        [JsonProperty("CompanyId")]
        public int CompanyId { get; set; }
        [JsonProperty("Description")]
        public string Description { get; set; }
        [JsonProperty("StatusId")]
        public int Status { get; set; }
        [JsonProperty("DefaultPrice")]
        public double? DefaultPrice { get; set; }
        /// <summary>
        /// Ignore keeps these four fields out of the SQLite table but not out of JSON, because they
        /// have no JsonIgnore.
        /// </summary>
        [Ignore]
        public bool IsIncluded { get; set; }
        [Ignore]
        public double? Price { get; set; }
        [Ignore]
        public string InclusionDescription { get; set; }
        [Ignore]
        public bool IsEdit { get; set; }
    }
}
