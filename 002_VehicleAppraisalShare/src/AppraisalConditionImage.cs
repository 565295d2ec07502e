using System;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Appraisal Condition image
    /// </summary>
    public class AppraisalConditionImage
    {
        /// <summary>
        /// Image Identifier
        /// </summary>
        [JsonProperty("Id")]
        public string ImageId { get; set; }

        /// <summary>
        /// Condition Identifier
        /// </summary>
        [JsonProperty("VehicleAppraisalConditionId")]
        public int ConditionId { get; set; }

        /// <summary>
        /// Image URL
        /// </summary>
        [JsonProperty("Uri")]
        public string ImageUrl { get; set; }

        /// <summary>
        /// Image Local URL
        /// </summary>
        [JsonIgnore]
        public string ImageLocalUri { get; set; }

        /// <summary>
        /// Image Base64 String
        /// </summary>
        [JsonProperty("Image")]
        public string ImageString { get; set; }

        /// <summary>
        /// Image byte array
        /// </summary>
        [JsonProperty("ImageObject")]
        public byte[] ImageObject { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        [JsonProperty("StatusId")]
        public int StatusId { get; set; }
    }
}
