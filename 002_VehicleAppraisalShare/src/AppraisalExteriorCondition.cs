/*
 * Exterior variant of a condition, tied to a body style, with its own serialized image list that
 * is kept apart from the base ConditionImages used by the image helpers.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Appraisal Exterior Condition
    /// </summary>
    public class AppraisalExteriorCondition : AppraisalCondition
    {
        /// <summary>
        /// Body Style Id
        /// </summary>
        [JsonProperty("VehicleExteriorBodyStyleId")]
        public int BodyStyleId { get; set; }

        /// <summary>
        /// Exterior Condition Id
        /// </summary>
        [JsonProperty("VehicleExteriorConditionId")]
        public int? ExteriorConditionId { get; set; }

        /// <summary>
        /// Exterior condition images
        /// </summary>
        [JsonProperty("VehicleAppraisalExteriorConditionImages")]
        public List<AppraisalConditionImage> ExteriorConditionImages { get; set; }

        /// <summary>
        /// Maps the base ConditionTypeId onto the nullable ExteriorConditionId. A missing id reads
        /// as 0. Setting any value, 0 included, stores it, so HasValue then becomes true.
        /// </summary>
        public override int ConditionTypeId {
            get {
                if (!ExteriorConditionId.HasValue) {
                    return 0;
                }
                return ExteriorConditionId.Value;
            }
            set {
                ExteriorConditionId = value;
            }
        }
    }
}
