/*
 * Loads the user's recent or pending appraisals and a chosen appraisal's detail through the
 * screen's client, choosing the reply tag by which list the request belongs to.
 * HandleRecentItemClick stores the tapped item in SelectedResultItem before fetching its detail.
 */
using System.Threading.Tasks;

namespace VehicleAppraisal.Share
{
    public class RecentShareBusiness : BaseShareBusiness<IScreen>
    {
        public AppraisalSearchResult SelectedResultItem { get; set; }

        public RecentShareBusiness(IScreen screen) : base(screen)
        {
            this.SelectedResultItem = null;
        }

        public async Task HandleRecentItemClick(AppraisalSearchResult recentAppraisal, string deviceId, bool isFromPending = false)
        {
            // Stored even when it has no appraisal id; then no request is made.
            SelectedResultItem = recentAppraisal;
            if (!string.IsNullOrEmpty(SelectedResultItem.VehicleAppraisalId))
            {
                await RequestAppraisal(SelectedResultItem.VehicleAppraisalId, deviceId, isFromPending);
            }
        }

        #region Search appraisal

        public async Task SearchAppraisal(bool currentUserOnly = true, bool notYetValueOnly = false)
        {
            this.Screen.ShowProgressDialog();
            var url = new System.Text.StringBuilder();
            url.AppendFormat("{0}?includeCustomerName=false&includeVin=false", ServiceConstants.ServiceAppraisalsUrl);
            // Search text is empty and every include flag is false, so the only filters that vary
            // are currentUserOnly and notYetValueOnly.
            url.AppendFormat("&includeRegoNumber=false&includeWon=false&includeLost=false&searchString=&appraisalOnly=true");
            // The bools format as True or False; up to 99 records from offset 0.
            url.AppendFormat("&currentUserOnly={0}&notYetValueOnly={1}&start=0&limit=99", currentUserOnly, notYetValueOnly);

            // The pending and recent lists are told apart by this tag, not only by the URL flag.
            string endPoint = notYetValueOnly ? ServiceConstants.ServiceAppraisalSearchPendingTag : ServiceConstants.ServiceAppraisalSearchRecentTag;

            await this.Screen.Client.ExecuteGet<AppraisalSearchResponseObject>(endPoint, url.ToString());
        }

        public async Task RequestAppraisal(string id, string deviceId, bool isFromPending = false)
        {
            this.Screen.ShowProgressDialog();
            // deviceId is always appended; a null value yields an empty deviceId=.
            string url = $"{ServiceConstants.ServiceAppraisalsUrl}/{id}?deviceId={deviceId}";

            string endPoint = isFromPending ? ServiceConstants.ServiceGetPendingAppraisalsTag : ServiceConstants.ServiceGetRecentAppraisalsTag;
            await this.Screen.Client.ExecuteGet<AppraisalResponseObject>(endPoint, url);
        }
        #endregion
    }
}
