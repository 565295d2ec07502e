/*
 * Wraps a list of insight filter options with the success flag.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class FilterDataResponseObject : BaseResponseObject
    {
        public List<InsightFilterOption> FilterOptionList { get; set; }
    }
}
