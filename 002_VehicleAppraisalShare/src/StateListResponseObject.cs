/*
 * Wraps a list of states with the inherited success flag.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class StateListResponseObject : BaseResponseObject
    {
        public List<State> States { get; set; }
    }
}
