/*
 * Wraps a list of report schedules with the success flag.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class ReportSchedulesResponseObject : BaseResponseObject
    {
        public List<ReportSchedule> ReportSchedules { get; set; }
    }
}
