/*
 * Flat record pairing an option name with a description and cost.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class AppraisalOptionSummary
    {
        public string OptionName { get; set; }
        public string Description { get; set; }
        public double Cost { get; set; }
    }
}
