/*
 * Assigns a valuer, by user name, to an appraisal with a status. JSON VehicleAppraisalId and
 * StatusId bind to shorter names.
 */
namespace VehicleAppraisal.Share
{
    public class AppraisalValuer
    {
        public int Id { get; set; }

        [Newtonsoft.Json.JsonProperty("VehicleAppraisalId")]
        public string AppraisalId { get; set; }

        public string ValuerUserName { get; set; }

        [Newtonsoft.Json.JsonProperty("StatusId")]
        public int Status { get; set; }
    }

}
