/*
 * Carries a list of VehicleOptionType values in a BaseResponseObject subclass.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleOptionTypeResponseObject : BaseResponseObject
    {
        public List<VehicleOptionType> VehicleOptionTypeList { get; set; }

        public VehicleOptionTypeResponseObject()
        {
        }
    }
}
