/*
 * Wraps a list of insight types with the success flag.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class InsightTypeListResponseObject : BaseResponseObject
    {
        public List<InsightType> TypeList { get; set; }
    }
}
