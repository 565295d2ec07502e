/*
 * Carries a list of VehicleExteriorCondition values under the name ExteriorConditions.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleExteriorConditionResponseObject : BaseResponseObject
    {
        public List<VehicleExteriorCondition> ExteriorConditions { get; set; }

        public VehicleExteriorConditionResponseObject()
        {
        }
    }
}
