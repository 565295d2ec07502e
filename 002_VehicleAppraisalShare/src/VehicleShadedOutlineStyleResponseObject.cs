/*
 * Carries a list of VehicleShadedOutlineStyle values under the name ShadedOutlineStyleList, with
 * no conversion.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleShadedOutlineStyleResponseObject : BaseResponseObject
    {
        public List<VehicleShadedOutlineStyle> ShadedOutlineStyleList { get; set; }

        public VehicleShadedOutlineStyleResponseObject()
        {
        }
    }
}
