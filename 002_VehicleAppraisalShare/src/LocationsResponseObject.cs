/*
 * Wraps a list of locations with the inherited success flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class LocationsResponseObject : BaseResponseObject
    {
        public List<Location> LocationList { get; set; }
    }
}
