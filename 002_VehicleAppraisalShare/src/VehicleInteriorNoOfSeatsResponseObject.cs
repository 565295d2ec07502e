/*
 * Carries a list of VehicleInteriorNoOfSeats values under the name NoOfSeatsList.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleInteriorNoOfSeatsResponseObject : BaseResponseObject
    {
        public List<VehicleInteriorNoOfSeats> NoOfSeatsList { get; set; }

        public VehicleInteriorNoOfSeatsResponseObject()
        {
        }
    }
}
