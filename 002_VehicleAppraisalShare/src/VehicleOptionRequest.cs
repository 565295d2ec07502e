/*
 * JSON body for a vehicle option with type and category ids, a description, an optional price, a
 * status and a company.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class VehicleOptionRequest
    {
        /// <summary>
        /// The short property names map to the longer VehicleOptionType keys.
        /// </summary>
        [JsonProperty("VehicleOptionTypeId")]
        public int TypeId { get; set; }

        [JsonProperty("VehicleOptionTypeCategoryId")]
        public int CategoryId { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("DefaultPrice")]
        public double? DefaultPrice { get; set; }

        /// <summary>
        /// Sent under the key StatusId.
        /// </summary>
        [JsonProperty("StatusId")]
        public int Status { get; set; }

        [JsonProperty("CompanyId")]
        public int CompanyId { get; set; }
    }
}
