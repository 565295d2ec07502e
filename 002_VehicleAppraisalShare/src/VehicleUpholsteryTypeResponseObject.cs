/*
 * Carries a list of VehicleUpholsteryType values in a BaseResponseObject subclass.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleUpholsteryTypeResponseObject : BaseResponseObject
    {
        public List<VehicleUpholsteryType> VehicleUpholsteryTypeList { get; set; }

        public VehicleUpholsteryTypeResponseObject()
        {
        }
    }
}
