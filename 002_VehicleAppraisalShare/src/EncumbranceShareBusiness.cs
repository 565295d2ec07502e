/*
 * Drives the final appraisal step: choosing the salesperson, choosing which appraisers are
 * notified, and submitting. Appraiser choices are kept in
 * AppraisalInstance.Instance.AppraisalAppraisers, matched by a user's Email against AppraiserName.
 * Status 1 marks a selected appraiser and Status 2 a deselected one. SyncAppraisers builds the
 * on-screen list from these entries, and ChangeAppraiserStatus writes each tap back. Submission is
 * delegated to an AppraisalSubmissionShareBusiness built on the same screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VehicleAppraisal.Share.Localization;
using VehicleAppraisal.Share.ShareBusiness;

namespace VehicleAppraisal.Share
{
    public class EncumbranceShareBusiness : BaseShareBusiness<IEncumbranceScreen>
    {
        private readonly AppraisalSubmissionShareBusiness _appraisalSubmissionBusiness;

        public EncumbranceShareBusiness(IEncumbranceScreen screen) : base(screen)
        {
            _appraisalSubmissionBusiness = new AppraisalSubmissionShareBusiness(screen);
        }

        /// <summary>
        /// Sets ShouldNotReloadAfterSavingAppraisal before either path runs. A new appraisal is
        /// submitted under its own LocationId, or under the current user's default location when
        /// that is null. An existing appraisal is flagged IsMailNotify and then saved.
        /// </summary>
        public async Task SubmitAppraisal()
        {
            Screen.AppInstance.ShouldNotReloadAfterSavingAppraisal = true;
            if (AppraisalInstance.Instance.IsNewInApp)
            {
                int locationId = AppraisalInstance.Instance.LocationId ?? Screen.AppInstance.CurrentUser.DefaultLocationId;
                await _appraisalSubmissionBusiness.SubmitNewAppraisal(locationId);
            }
            else
            {
                AppraisalInstance.Instance.ExistingAppraisal.IsMailNotify = true;
                await _appraisalSubmissionBusiness.SaveExistingAppraisal();
            }
        }

        /// <summary>
        /// Requests only active salespeople, showing the progress dialog first.
        /// </summary>
        public async Task RequestSalespeople()
        {
            Screen.ShowProgressDialog();

            string url = ServiceConstants.ServiceAllSalespeopleUrl + "?includeInactive=false";
            await Screen.Client.ExecuteGet<UserListResponseObject>("ServiceAllSalespeopleTag", url);
        }

        /// <summary>
        /// Returns false and reports an error when no salesperson is chosen; a whitespace-only
        /// value counts as chosen.
        /// </summary>
        public bool Validate(string salesperson)
        {
            var result = true;

            if (string.IsNullOrEmpty(salesperson))
            {
                Screen.ShowEmptySalespersonError(StringResources.ErrorSalespersonRequired);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Requests only active appraisers; unlike RequestSalespeople, it shows no progress dialog.
        /// </summary>
        public async Task RequestAppraisers()
        {
            string url = ServiceConstants.ServiceAllAppraisersUrl + "?includeInactive=false";
            await Screen.Client.ExecuteGet<UserListResponseObject>("ServiceAllAppraisersTag", url);
        }

        /// <summary>
        /// Applies the selection state of the user at position to the shared list. A selected user
        /// gets an entry with Status 1, created if missing. A deselected user's existing entry gets
        /// Status 2 rather than being removed, and a deselected user with no entry is ignored. A
        /// null list, or a position at or past its end, changes nothing. The shared list must
        /// already exist, which SyncAppraisers ensures.
        /// </summary>
        public void ChangeAppraiserStatus(List<User> appraisers, int position)
        {
            var appraiserList = AppraisalInstance.Instance.AppraisalAppraisers;

            if (appraisers?.Count > position)
            {
                var requestObj = appraisers[position];

                if (requestObj.IsSelected)
                {
                    var appraiser = appraiserList.Find(obj => obj.AppraiserName == requestObj.Email);
                    if (appraiser == null)
                    {
                        appraiser = new AppraisalAppraiser()
                        {
                            AppraiserName = requestObj.Email
                        };

                        appraiserList.Add(appraiser);
                    }

                    appraiser.Status = 1;
                }
                else
                {
                    var appraiser = appraiserList.Find(obj => obj.AppraiserName == requestObj.Email);
                    if (appraiser != null)
                    {
                        appraiser.Status = 2;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only users who allow notifications and have no termination date, then sets
        /// IsSelected on those whose email has a Status 1 entry. For a new appraisal with no
        /// entries yet, each name in notifyAppraiserUserNames is first added with Status 1, so
        /// default recipients start selected. Example: defaults a and b, with active users a and c,
        /// give a selected and c not. The appraisers argument must not be null, since FindAll is
        /// called on it directly.
        /// </summary>
        public List<User> SyncAppraisers(List<User> appraisers, List<string> notifyAppraiserUserNames)
        {
            appraisers = appraisers.FindAll(obj => obj.AllowNotification && obj.TerminationDate == null);

            if (AppraisalInstance.Instance.AppraisalAppraisers == null)
            {
                AppraisalInstance.Instance.AppraisalAppraisers = new List<AppraisalAppraiser>();
            }

            if (!AppraisalInstance.Instance.AppraisalAppraisers.Any() && AppraisalInstance.Instance.IsNewInApp && notifyAppraiserUserNames?.Count > 0)
            {
                foreach (var notifyAppraiserUserName in notifyAppraiserUserNames)
                {
                    AppraisalInstance.Instance.AppraisalAppraisers.Add(new AppraisalAppraiser()
                    {
                        AppraiserName = notifyAppraiserUserName,
                        Status = 1
                    });
                }
            }

            var appraiserList = AppraisalInstance.Instance.AppraisalAppraisers;

            if (appraisers?.Count > 0)
            {
                foreach (var appraiser in appraisers)
                {
                    if (appraiserList.Find(obj => obj.AppraiserName == appraiser.Email && obj.Status == 1) != null)
                    {
                        appraiser.IsSelected = true;
                    }
                }
            }

            return appraisers;
        }
    }
}
