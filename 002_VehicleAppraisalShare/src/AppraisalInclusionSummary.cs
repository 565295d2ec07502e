/*
 * Flat record pairing an inclusion name with a description and cost.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class AppraisalInclusionSummary
    {
        public string InclusionName { get; set; }
        public string Description { get; set; }
        public double Cost { get; set; }
    }
}
