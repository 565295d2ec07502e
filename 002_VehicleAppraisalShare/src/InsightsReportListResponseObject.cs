/*
 * Wraps a list of insight reports with the success flag.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class InsightsReportListResponseObject:BaseResponseObject
    {
        public List<InsightReport> ReportList { get; set; }
    }
}
