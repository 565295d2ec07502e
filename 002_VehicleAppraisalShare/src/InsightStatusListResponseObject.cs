/*
 * Wraps a list of insight statuses with the success flag.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class InsightStatusListResponseObject : BaseResponseObject
    {
        public List<InsightStatus> StatusList { get; set; }
    }
}
