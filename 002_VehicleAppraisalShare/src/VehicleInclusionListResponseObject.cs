/*
 * Carries a list of VehicleInclusion values under the name InclusionList.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleInclusionListResponseObject : BaseResponseObject
    {
        public List<VehicleInclusion> InclusionList { get; set; }

        public VehicleInclusionListResponseObject()
        {
        }
    }
}
