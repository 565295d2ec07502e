/*
 * Interior variant of a condition, tied to a seat-count id, with its own serialized image list
 * that is kept apart from the base ConditionImages used by the image helpers.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Interior Condition
    /// </summary>
    public class AppraisalInteriorCondition : AppraisalCondition
    {
        /// <summary>
        /// Number Seat Id
        /// </summary>
        [JsonProperty("VehicleInteriorNoOfSeatId")]
        public int NoOfSeatId { get; set; }

        /// <summary>
        /// Interior Condition Id
        /// </summary>
        [JsonProperty("VehicleInteriorConditionId")]
        public int? InteriorConditionId { get; set; }

        /// <summary>
        /// Interior condition images
        /// </summary>
        [JsonProperty("VehicleAppraisalInteriorConditionImages")]
        public List<AppraisalConditionImage> InteriorConditionImages { get; set; }

        /// <summary>
        /// Maps the base ConditionTypeId onto the nullable InteriorConditionId. A missing id reads
        /// as 0. Setting any value, 0 included, stores it, so HasValue then becomes true.
        /// </summary>
        public override int ConditionTypeId {
            get {
                if (!InteriorConditionId.HasValue) {
                    return 0;
                }
                return InteriorConditionId.Value;
            }
            set {
                InteriorConditionId = value;
            }
        }
    }
}
