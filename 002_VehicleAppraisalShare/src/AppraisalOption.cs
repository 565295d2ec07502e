using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Appraisal Option model
    /// </summary>
    public class AppraisalOption
    {
        /// <summary>
        /// Appraisal Option identifier
        /// </summary>
        [JsonProperty("Id")]
        public int? Id { get; set; }

        /// <summary>
        /// Appraisal identifier
        /// </summary>
        [JsonProperty("VehicleAppraisalId")]
        public string AppraisalId { get; set; }

        /// <summary>
        /// Option type identifier
        /// </summary>
        [JsonProperty("CustomVehicleOptionTypeId")]
        public int OptionTypeId { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        [JsonProperty("StatusId")]
        public int? Status { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        [JsonProperty("Description")]
        public string Description { get; set; }

        /// <summary>
        /// Option value
        /// </summary>
        [JsonProperty("OptionValue")]
        public double? OptionValue { get; set; }
    }
}
