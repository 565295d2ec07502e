/*
 * Carries a list of VehicleExteriorBodyStyle values under the name BodyStyleList.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleExteriorBodyStyleResponseObject : BaseResponseObject
    {
        public List<VehicleExteriorBodyStyle> BodyStyleList { get; set; }

        public VehicleExteriorBodyStyleResponseObject()
        {
        }
    }
}
