/*
 * Scheduled insight report that sets when it runs, through ScheduleType, Time and lists of
 * weekdays or month days, and what filters it: a date option, staff names and insight statuses.
 */
using Newtonsoft.Json;
using System;
namespace VehicleAppraisal.Share
{
    public class ReportSchedule
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public ScheduleType ScheduleType { get; set; }

        public DateTime Time { get; set; }

        public DayOfWeek[] DaysOfWeek { get; set; }

        public int[] DaysOfMonth { get; set; }

        [JsonProperty("VehicleAppraisalInsightDateOptionId")]
        public DateOption DateOption { get; set; }

        public string Salesperson { get; set; }

        public string Appraiser { get; set; }

        public string Valuer { get; set; }

        /// <summary>
        /// This is filled from the "VehicleAppraisalInsightStatuses" key as a list of status ids.
        /// </summary>
        [JsonProperty("VehicleAppraisalInsightStatuses")]
        public int[] InsightStatuses { get; set; }
    }
}
