/*
 * Carries a list of VehicleInteriorCondition values under the name InteriorConditions.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleInteriorConditionResponseObject : BaseResponseObject
    {
        public List<VehicleInteriorCondition> InteriorConditions { get; set; }

        public VehicleInteriorConditionResponseObject()
        {
        }
    }
}
