/*
 * Carries a list of VehicleOverallCondition values in a BaseResponseObject subclass, with no
 * conversion.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleOverallConditionResponseObject : BaseResponseObject
    {
        public List<VehicleOverallCondition> VehicleOverallConditionList { get; set; }

        public VehicleOverallConditionResponseObject()
        {
        }
    }
}
