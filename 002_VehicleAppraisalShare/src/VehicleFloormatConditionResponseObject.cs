/*
 * Carries a list of VehicleFloormatCondition values in a BaseResponseObject subclass.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleFloormatConditionResponseObject : BaseResponseObject
    {
        public List<VehicleFloormatCondition> VehicleFloormatConditionList { get; set; }

        public VehicleFloormatConditionResponseObject()
        {
        }
    }
}
