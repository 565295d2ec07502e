/*
 * Serves the insights screen: it splits "VS" descriptions into head and tail names, reads lookup
 * lists from Screen.DatabaseStorage, and sends report, insight, user, appraisal and filter
 * requests through Screen.Client. Each network method shows a progress dialog first and then
 * awaits a tagged GET or POST. None of these methods returns the response. The three insight
 * request methods first check that the start date is not after the end date, and they show an
 * error dialog instead of sending when it is.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Share
{
	[SuppressMessage("ReSharper", "NotResolvedInText")]
	public class InsightsShareBusiness : BaseShareBusiness<IScreen>
	{
		/// <summary>
		/// The Screen member used by every method below is not declared in this class, so it is
		/// inherited from BaseShareBusiness.
		/// </summary>
		public InsightsShareBusiness(IScreen screen) : base(screen)
		{
		}

		public string GetHeadInsightNameFromDescription(string description)
		{
			// Both null and "" skip the split and return string.Empty.
			if (!string.IsNullOrEmpty(description))
			{
				// Everything before the first "VS" is returned, e.g. "Cars VS Vans" gives "Cars ".
				// If "VS" is absent, the whole string comes back.
				int separatorIndex = description.IndexOf("VS", StringComparison.CurrentCulture);
				return separatorIndex < 0 ? description : description.Substring(0, separatorIndex);
			}

			return string.Empty;
		}

		public string GetTailInsightNameFromDescription(string description)
		{
			if (!string.IsNullOrEmpty(description))
			{
				// Everything after "VS" is returned, e.g. "Cars VS Vans" gives " Vans". If "VS" is
				// absent, the whole string comes back.
				var index = description.IndexOf("VS", StringComparison.CurrentCulture);
				// Adding 2 skips the two characters of "VS", so the tail starts right after the
				// separator.
				return index < 0 ? description : description.Substring(index + 2);
			}

			return string.Empty;
		}

		/// <summary>
		/// These three lookups each return the whole stored table for their type, with no
		/// filtering.
		/// </summary>
		public async Task<List<InsightType>> GetInsightTypeList()
		{
			return await Screen.DatabaseStorage.GetAll<InsightType>();
		}

		public async Task<List<InsightStatus>> GetInsightStatusList()
		{
			return await Screen.DatabaseStorage.GetAll<InsightStatus>();
		}

		public async Task<List<InsightDateOption>> GetDateOptionList()
		{
			return await Screen.DatabaseStorage.GetAll<InsightDateOption>();
		}

		public async Task GetInsightReport(int reportTypeId, int statusId, int insightTypeId, DateTime fromDate, DateTime toDate)
		{
			// Only the date parts are compared. If both values fall on the same day, with the
			// start at 18:00 and the end at 09:00, the check still passes. The full values,
			// including their times, go into the request.
			if (DateTime.Compare(fromDate.Date, toDate.Date) <= 0)
			{
				var request = new GetInsightReportRequest
				{
					ReportTypeId = reportTypeId,
					InsigntStatusId = statusId,
					InsightTypeId = insightTypeId,
					FromDate = fromDate,
					ToDate = toDate
				};

				// The dialog is opened here and is not closed in this method, and the awaited
				// post's result is discarded.
				Screen.ShowProgressDialog();

				await Screen.Client.ExecutePost<GetInsightReportResponseObject>("ServiceInsightsReportContentTag", ServiceConstants.ServiceInsightsReportContentUrl, request);
			}
			else
			{
				// When the check fails, no request is built and no progress dialog is shown.
				Screen.ShowErrorDialog("Start Date must be less than or equal to End Date.");
			}
		}

		/// <summary>
		/// This method and SendInsights build identical RetrieveInsightsRequest objects. They
		/// differ only in the tag, the URL and the response type passed to ExecutePost.
		/// </summary>
		public async Task RequestInsights(DateTime fromDate, DateTime toDate, string salesperson, string appraiser, string valuer, List<int> statusIds, List<int>? locationIds = null, int? makeId = null, string? model = null)
		{
			if (DateTime.Compare(fromDate.Date, toDate.Date) <= 0)
			{
				var request = new RetrieveInsightsRequest
				{
					FromDate = fromDate,
					ToDate = toDate,
					SalespersonUserName = salesperson,
					AppraiserUserName = appraiser,
					ValuerUserName = valuer,
					StatusIds = statusIds,
					LocationIds = locationIds,
					MakeId = makeId,
					Model = model
				};

				Screen.ShowProgressDialog();

				await Screen.Client.ExecutePost<RetrieveInsightsResponseObject>("ServiceInsightsTag", ServiceConstants.ServiceInsightsUrl, request);
			}
			else
			{
				Screen.ShowErrorDialog("Start Date must be less than or equal to End Date.");
			}
		}

		public async Task SendInsights(DateTime fromDate, DateTime toDate, string salesperson, string appraiser, string valuer, List<int> statusIds, List<int>? locationIds = null, int? makeId = null, string? model = null)
		{
			if (DateTime.Compare(fromDate.Date, toDate.Date) <= 0)
			{
				var request = new RetrieveInsightsRequest
				{
					FromDate = fromDate,
					ToDate = toDate,
					SalespersonUserName = salesperson,
					AppraiserUserName = appraiser,
					ValuerUserName = valuer,
					StatusIds = statusIds,
					LocationIds = locationIds,
					MakeId = makeId,
					Model = model
				};

				Screen.ShowProgressDialog();

				await Screen.Client.ExecutePost<SendInsightsResponseObject>("ServiceSendInsightsTag", ServiceConstants.ServiceSendInsightsUrl, request);
			}
			else
			{
				Screen.ShowErrorDialog("Start Date must be less than or equal to End Date.");
			}
		}

		public async Task RequestAllUsers()
		{
			Screen.ShowProgressDialog();

			// The includeInactive=true query asks for inactive users as well as active ones.
			string teamUrl = $"{ServiceConstants.ServiceUserConfigUrl}?includeInactive=true";
			await Screen.Client.ExecuteGet<UserListResponseObject>("ServiceUserListTag", teamUrl, null);
		}

		public string GetDateOptionText(DateOption dateOption)
		{
			// Each of the four named options maps to a label. Any other value, such as an
			// undefined cast integer, throws ArgumentOutOfRangeException.
			return dateOption switch
			{
				DateOption.Day => StringResources.LabelDay,
				DateOption.Week => StringResources.LabelWeek,
				DateOption.Month => StringResources.LabelMonth,
				DateOption.Custom => StringResources.LabelCustomDate,
				_ => throw new ArgumentOutOfRangeException(nameof(dateOption), dateOption, null)
			};
		}

		public async Task RequestAppraisal(Guid id, string deviceId)
		{
			Screen.ShowProgressDialog();

			// Guid.ToString() gives the hyphenated 32-digit form, and the appraisal id becomes a
			// path segment, with the device id sent as a query value.
			string url = $"{ServiceConstants.ServiceAppraisalsUrl}/{id.ToString()}?deviceId={deviceId}";
			await Screen.Client.ExecuteGet<AppraisalResponseObject>("ServiceGetAppraisalInInsightsTag", url, null);
		}

		/// <summary>
		/// Despite its name, this issues a parameterless GET for filter data, typed as
		/// FilterDataResponseObject, and returns nothing to the caller.
		/// </summary>
		public async Task GetMake()
		{
			Screen.ShowProgressDialog();

			await Screen.Client.ExecuteGet<FilterDataResponseObject>("ServiceGetFilterInsightsTag", ServiceConstants.ServiceGetFilterInsightsUrl, null);
		}
	}
}
