/*
 * Carries a list of Vehicle objects in a BaseResponseObject subclass.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleListResponseObject : BaseResponseObject
    {
        public List<Vehicle> VehicleList { get; set; }

        public VehicleListResponseObject()
        {
        }
    }
}
