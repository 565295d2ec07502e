/*
 * Carries a list of VehicleBodyStyle values in a BaseResponseObject subclass.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleBodyStyleResponseObject : BaseResponseObject
    {
        public List<VehicleBodyStyle> VehicleBodyStyleList { get; set; }

        public VehicleBodyStyleResponseObject()
        {
        }
    }
}
