/*
 * Carries the list of MotorVehicleSearch results in a BaseResponseObject subclass.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class MotorVehicleSearchResponse : BaseResponseObject
    {
        public List<MotorVehicleSearch> Vehicles { get; set; }

        public MotorVehicleSearchResponse()
        {
        }
    }
}
