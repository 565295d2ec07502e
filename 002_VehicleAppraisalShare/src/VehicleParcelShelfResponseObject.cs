/*
 * Carries a list of VehicleParcelShelfCondition values in a BaseResponseObject subclass.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleParcelShelfResponseObject : BaseResponseObject
    {
        public List<VehicleParcelShelfCondition> VehicleParcelShelfConditionList { get; set; }

        public VehicleParcelShelfResponseObject()
        {
        }
    }
}
