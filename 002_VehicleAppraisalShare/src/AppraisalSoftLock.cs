using System;
using SQLite;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Appraisal Soft Lock
    /// </summary>
    public class AppraisalSoftLock
    {
        /// <summary>
        /// Identifier
        /// </summary>
        [JsonProperty("Id")]
        public int Id { get; set; }

        /// <summary>
        /// Username
        /// </summary>
        [JsonProperty("UserName")]
        public string UserName { get; set; }

        /// <summary>
        /// User Full Name
        /// </summary>
        [JsonProperty("UserFullName")]
        public string UserFullName { get; set; }

        /// <summary>
        /// Vehicle Appraisal identifier
        /// </summary>
        [JsonProperty("VehicleAppraisalId")]
        public Guid VehicleAppraisalId { get; set; }

        /// <summary>
        /// Third Party Appraisal Id
        /// </summary>
        [JsonProperty("ThirdPartyAppraisalId")]
        public int ThirdPartyAppraisalId { get; set; }

        /// <summary>
        /// Registration Number
        /// </summary>
        [JsonProperty("RegoNumber")]
        public string RegoNumber { get; set; }

        /// <summary>
        /// Creation Username
        /// </summary>
        [JsonProperty("CreationUserName")]
        public string CreationUserName { get; set; }

        /// <summary>
        /// Creation timestamp
        /// </summary>
        [JsonProperty("CreationTimestamp")]
        public DateTime CreationTimestamp { get; set; }

        /// <summary>
        /// Device Identifier (Combination of name-UID)
        /// </summary>
        [JsonProperty("DeviceId")]
        public string DeviceId { get; set; }

        /// <summary>
        /// Device Type. 1 = Andoird. 2 = iOS
        /// </summary>
        [JsonProperty("DeviceType")]
        public int DeviceType { get; set; }
        
        /// <summary>
        /// Variable used to determine temporary lock status
        /// </summary>
        [Ignore]
        public int Status { get; set; }

        /// <summary>
        /// Variable used to determine and tracking edit mode of editing appraisal
        /// </summary>
        [Ignore]
        public bool IsEdit { get; set; }
    }
}
