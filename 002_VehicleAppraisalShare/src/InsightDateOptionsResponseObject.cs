/*
 * Wraps a list of insight date options with the success flag.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class InsightDateOptionsResponseObject : BaseResponseObject
    {
        public List<InsightDateOption> DateOptionList { get; set; }
    }
}
