/*
 * Carries a list of VehicleMake values under the name MakeList.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleMakeResponseObject : BaseResponseObject
    {
        public List<VehicleMake> MakeList { get; set; }

        public VehicleMakeResponseObject()
        {
        }
    }
}
