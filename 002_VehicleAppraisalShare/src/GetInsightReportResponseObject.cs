/*
 * Wraps a list of insight report content rows with the success flag.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class GetInsightReportResponseObject : BaseResponseObject
    {
        public List<InsightReportContent> ReportContentList { get; set; }
    }
}
