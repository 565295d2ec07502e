/*
 * Carries a list of VehicleType values in a BaseResponseObject subclass.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleTypeResponseObject : BaseResponseObject
    {
        public List<VehicleType> VehicleTypeList { get; set; }

        public VehicleTypeResponseObject()
        {
        }
    }
}
