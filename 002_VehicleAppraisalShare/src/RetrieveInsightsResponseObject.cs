/*
 * Carries a list of AppraisalInsight objects under the name Insights.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class RetrieveInsightsResponseObject : BaseResponseObject
    {
        public List<AppraisalInsight> Insights { get; set; }

        public RetrieveInsightsResponseObject()
        {
        }
    }
}
