/*
 * Option type read from JSON. It is linked to a category by VehicleOptionTypeCategoryId and
 * carries a mandatory flag and an optional default price.
 */
using Newtonsoft.Json;
using SQLite;

namespace VehicleAppraisal.Share
{
    public class VehicleOptionType
    {
        [JsonProperty("Id")]
        public int Id { get; set; }
        [JsonProperty("CompanyId")]
        public int CompanyId { get; set; }
        [JsonProperty("VehicleOptionTypeCategoryId")]
        public int VehicleOptionTypeCategoryId { get; set; }
        [JsonProperty("VehicleOptionTypeId")]
        public int VehicleOptionTypeId { get; set; }
        [JsonProperty("StatusId")]
        public int StatusId { get; set; }
        [JsonProperty("Description")]
        public string Description { get; set; }
        [JsonProperty("IsMandatory")]
        public bool IsMandatory { get; set; }
        [JsonProperty("DefaultPrice")]
        public double? DefaultPrice { get; set; }
        /// <summary>
        /// Working fields: Ignore drops them from the SQLite table, but without JsonIgnore
        /// Newtonsoft still writes and reads them. Price is separate from DefaultPrice, and either
        /// may be null.
        /// </summary>
        [Ignore]
        public bool IsIncluded { get; set; }
        [Ignore]
        public double? Price { get; set; }
        [Ignore]
        public string OptionDescription { get; set; }
        [Ignore]
        public bool IsEdit { get; set; }
    }
}
