/*
 * Carries a list of VehicleOptionTypeCategory values in a BaseResponseObject subclass, with no
 * conversion.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleOptionTypeCategoryResponseObject : BaseResponseObject
    {
        public List<VehicleOptionTypeCategory> VehicleOptionTypeCategoryList { get; set; }

        public VehicleOptionTypeCategoryResponseObject()
        {
        }
    }
}
