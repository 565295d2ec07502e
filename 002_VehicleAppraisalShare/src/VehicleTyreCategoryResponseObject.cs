/*
 * Carries a list of VehicleTyreCategory values in a BaseResponseObject subclass.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleTyreCategoryResponseObject : BaseResponseObject
    {
        public List<VehicleTyreCategory> VehicleTyreCategoryList { get; set; }

        public VehicleTyreCategoryResponseObject()
        {
        }
    }
}
