/*
 * JSON body for an inclusion with a description, an optional default price, a status and a company
 * id.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class VehicleInclusionRequest
    {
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
