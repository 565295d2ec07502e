/*
 * Lists, saves and reports on report schedules and insights through the screen's client, and reads
 * the insight lookup lists from local storage. SaveSchedule chooses POST or PUT from the schedule
 * Id, and GetInsightReport checks the date range before sending anything. The two description
 * helpers split a name at the first "VS".
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VehicleAppraisal.Share
{
    public class ReportScheduleShareBusiness : BaseShareBusiness<IScreen>
    {
        public ReportScheduleShareBusiness(IScreen screen) : base(screen)
        {
        }

        public async Task RequestSchedules()
        {
            this.Screen.ShowProgressDialog();
            // Uses the base schedules URL as it is, with no query.
            await this.Screen.Client.ExecuteGet<ReportSchedulesResponseObject>(ServiceConstants.ServiceReportSchedulesTag, ServiceConstants.ServiceReportSchedulesUrl);
        }

        /// <summary>
        /// Stores a new schedule (Id 0) or replaces the one with its Id; the reply comes back under
        /// ServiceSaveReportScheduleTag.
        /// </summary>
        public async Task SaveSchedule(ReportSchedule schedule)
        {
            this.Screen.ShowProgressDialog();
            if (schedule.Id == 0)
            {
                await this.Screen.Client.ExecutePost<ReportSchedulesResponseObject>("ServiceSaveReportScheduleTag", ServiceConstants.ServiceReportSchedulesUrl, schedule);
            }
            else
            {
                // Updates address the schedule by Id in the path, so Id 7 becomes a PUT to the
                // schedules URL followed by /7.
                await this.Screen.Client.ExecutePut<ReportSchedulesResponseObject>("ServiceSaveReportScheduleTag", $"{ServiceConstants.ServiceReportSchedulesUrl}/{schedule.Id}", schedule);
            }
        }

        /// <summary>
        /// Returns the text before the first "VS". When the description has no "VS", the whole
        /// description comes back.
        /// </summary>
        public string GetHeadInsightNameFromDescription(string description)
        {
            if (!string.IsNullOrEmpty(description))
            {
                int index = description.IndexOf("VS");
                // IndexOf is case-sensitive, so a lower-case "vs" is not a split point;
                // surrounding spaces stay, so "Sales VS Stock" gives "Sales ".
                return index < 0 ? description : description.Substring(0, index);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the text after the first "VS". When the description has no "VS", the whole
        /// description comes back.
        /// </summary>
        public string GetTailInsightNameFromDescription(string description)
        {
            if (!string.IsNullOrEmpty(description))
            {
                var index = description.IndexOf("VS");
                // Skips the two characters of "VS"; "Sales VS Stock" gives " Stock" with its
                // leading space.
                return index < 0 ? description : description.Substring(index + 2);
            }
            return string.Empty;
        }

        public async Task<List<InsightType>> GetInsightTypeList()
        {
            // These lookup lists come from local DatabaseStorage, with no service call.
            return await this.Screen.DatabaseStorage.GetAll<InsightType>();
        }

        public async Task<List<InsightStatus>> GetInsightStatusList()
        {
            return await this.Screen.DatabaseStorage.GetAll<InsightStatus>();
        }

        public async Task<List<InsightDateOption>> GetDateOptionList()
        {
            return await this.Screen.DatabaseStorage.GetAll<InsightDateOption>();
        }

        public async Task GetInsightReport(int reportTypeId, int statusId, int insightTypeId, System.DateTime fromDate, System.DateTime toDate)
        {
            // Only the calendar dates are compared, so times are ignored: from 18:00 and to 09:00
            // on the same day gives 0, and the request is still sent with both full times.
            int result = System.DateTime.Compare(fromDate.Date, toDate.Date);
            if (result <= 0)
            {
                GetInsightReportRequest request = new GetInsightReportRequest
                {
                    ReportTypeId = reportTypeId,
                    InsigntStatusId = statusId,
                    InsightTypeId = insightTypeId,
                    FromDate = fromDate,
                    ToDate = toDate
                };
                // Progress appears only once the range is valid; an invalid range shows only the
                // error dialog and sends nothing.
                this.Screen.ShowProgressDialog();
                await this.Screen.Client.ExecutePost<GetInsightReportResponseObject>(ServiceConstants.ServiceInsightsReportContentTag, ServiceConstants.ServiceInsightsReportContentUrl, request);
            }
            else
            {
                Screen.ShowErrorDialog("Start Date must be less than or equal to End Date.");
            }
        }
    }
}
