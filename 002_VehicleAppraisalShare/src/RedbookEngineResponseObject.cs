/*
 * Holds RedbookEngineModel objects directly, with no string conversion.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class RedbookEngineResponseObject : BaseResponseObject
    {
        public List<RedbookEngineModel> RedbookEnginesResponse { get; set; }
    }
}
