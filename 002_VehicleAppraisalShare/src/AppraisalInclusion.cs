using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// One inclusion on an appraisal. InclusionValue may be null when no value is given.
    /// </summary>
    public class AppraisalInclusion
    {
        /// <summary>
        /// Appraisal Inclusion identifier
        /// </summary>
        [JsonProperty("Id")]
        public int? InclusionId { get; set; }

        /// <summary>
        /// Appraisal identifier
        /// </summary>
        [JsonProperty("VehicleAppraisalId")]
        public string AppraisalId { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        [JsonProperty("StatusId")]
        public int? Status { get; set; }

        /// <summary>
        /// Vehicle identifier
        /// </summary>
        [JsonProperty("CustomVehicleInclusionId")]
        public int? VehicleInclusionId { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        [JsonProperty("Description")]
        public string Description { get; set; }

        /// <summary>
        /// Inclusion value
        /// </summary>
        [JsonProperty("InclusionValue")]
        public double? InclusionValue { get; set; }

        /// <summary>
        /// Inclusion
        /// </summary>
        [JsonProperty("IsIncluded")]
        public bool IsIncluded { get; set; }
    }
}
