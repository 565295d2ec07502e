/*
 * Wraps a list of appraisal search results with the inherited success flag.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class AppraisalSearchResponseObject : BaseResponseObject
    {

        public List<AppraisalSearchResult> AppraisalResultList { get; set; }
    }
}
