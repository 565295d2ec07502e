/*
 * Report entry read from JSON, where "VehicleAppraisalReportId" fills ReportId. Json.NET writes
 * the private setters because each property carries a JsonProperty attribute.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class InsightReport
    {
        [JsonProperty("Id")]
        public int Id { get; private set; }

        [JsonProperty("VehicleAppraisalReportId")]
        public int ReportId { get; private set; }

        [JsonProperty("CompanyId")]
        public int CompanyId { get; private set; }

        [JsonProperty("Description")]
        public string Description { get; private set; }

        [JsonProperty("StatusId")]
        public int StatusId { get; private set; }
    }
}
