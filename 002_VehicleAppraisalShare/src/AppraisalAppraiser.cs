using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Appraisal Appraiser
    /// </summary>
    public class AppraisalAppraiser
    {
        /// <summary>
        /// appraiser appraisal identifier
        /// </summary>
        [JsonProperty("Id")]
        public int? AppraisalAppraiserId { get; set; }

        /// <summary>
        /// Appraisal identifier
        /// </summary>
        [JsonProperty("VehicleAppraisalId")]
        public string AppraisalId { get; set; }

        /// <summary>
        /// Appraiser name
        /// </summary>
        [JsonProperty("AppraiserUserName")]
        public string AppraiserName { get; set; }

        /// <summary>
        /// Appraiser full name
        /// </summary>
        [JsonProperty("AppraiserFullName")]
        public string AppraiserFullName { get; set; }

        /// <summary>
        /// Appraiser status
        /// </summary>
        [JsonProperty("StatusId")]
        public int? Status { get; set; }
    }
}
