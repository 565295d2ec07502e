/*
 * Carries a list of VehicleCondition values in a BaseResponseObject subclass.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleConditionResponseObject : BaseResponseObject
    {
        public List<VehicleCondition> VehicleConditionList { get; set; }

        public VehicleConditionResponseObject()
        {
        }
    }
}
