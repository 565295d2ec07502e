/*
 * JSON body asking for an insight report by report type, status, insight type and date range.
 */
using Newtonsoft.Json;
using System;

namespace VehicleAppraisal.Share
{
    public class GetInsightReportRequest
    {
        [JsonProperty("ReportTypeId")]
        public int ReportTypeId { get; set; }

        /// <summary>
        /// Sent under the key StatusId despite the property's spelling.
        /// </summary>
        [JsonProperty("StatusId")]
        public int InsigntStatusId { get; set; }

        [JsonProperty("InsightTypeId")]
        public int InsightTypeId { get; set; }

        [JsonProperty("FromDate")]
        public DateTime FromDate { get; set; }

        [JsonProperty("ToDate")]
        public DateTime ToDate { get; set; }
    }
}
