/*
 * Two drop-down item types for insight filtering, statuses and appraisal types. Each is read from
 * JSON, where "Id" fills the type's own id property and "StatusId" is a separate field.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class InsightStatus : IDropDownItem
    {
        /// <summary>
        /// Named status ids, so comparisons against InsightStatusId need not use raw numbers.
        /// </summary>
        public const int StatusOpen = 1;
        public const int StatusWon = 2;
        public const int StatusLost = 3;
        [JsonProperty("Id")]
        public int InsightStatusId { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("StatusId")]
        public int StatusId { get; set; }

        public string GetDropDownTitle()
        {
            return Description;
        }

    }

    public class InsightType : IDropDownItem
    {
        /// <summary>
        /// Named TypeId values for the all-appraisals and my-appraisals types.
        /// </summary>
        public const int AllAppraisalsType = 1;
        public const int MyAppraisalsType = 2;

        [JsonProperty("Id")]
        public int TypeId { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("StatusId")]
        public int StatusId { get; set; }

        public string GetDropDownTitle()
        {
            return this.Description;
        }
    }
}
