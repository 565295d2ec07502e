/*
 * Carries a list of RedBookVehicle results under the name Vehicles, with no conversion.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class RedBookVehicleSearchResponse : BaseResponseObject
    {
        public List<RedBookVehicle> Vehicles { get; set; }

        public RedBookVehicleSearchResponse()
        {
        }
    }
}
