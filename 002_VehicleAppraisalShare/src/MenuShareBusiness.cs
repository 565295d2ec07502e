/*
 * Backs the app menu and the actions reached from it: building the menu list from stored options
 * and the current user's role options, logging out, fetching appraisals, history reports and
 * Redbook lookups, and sending local image edits to the appraisal service. Image sync compares the
 * working lists in the AppraisalInstance singleton with a given Appraisal and issues one POST, PUT
 * or DELETE per changed image, awaiting each in turn. Lookup methods only send a tagged request
 * and return nothing; the responses are not read here. Saving, soft-lock removal and result clicks
 * are handed to helper business objects built on the same screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Share
{
    public class MenuShareBusiness : BaseShareBusiness<IScreen>
    {
        readonly ShareBusiness.AppraisalSubmissionShareBusiness _appraisalSubmissionBusiness;
        readonly SearchShareBusiness _searchShareBusiness;

        /// <summary>
        /// Both helpers share this screen, so their requests go through the same client and storage
        /// as this class.
        /// </summary>
        public MenuShareBusiness(IScreen screen) : base(screen)
        {
            _appraisalSubmissionBusiness = new ShareBusiness.AppraisalSubmissionShareBusiness(screen);
            _searchShareBusiness = new SearchShareBusiness(screen);
        }

        /// <summary>
        /// Menu order follows user.RoleOptions, not the stored table order; ids with no stored
        /// option are skipped and a repeat is added only once, as judged by Contains.
        /// </summary>
        public async Task<List<ApplicationOption>> InitMenuList()
        {
            var options = await Screen.DatabaseStorage.GetAll<ApplicationOption>();
            var user = Screen.AppInstance.CurrentUser;

            var menuItemList = new List<ApplicationOption>();
            // When options exist, CurrentUser must be set, since its RoleOptions is read without a
            // null check.
            if (options != null && options.Count > 0)
            {
                foreach (var optionId in user.RoleOptions)
                {
                    var option = options.Find(opt => opt.OptionId == optionId);
                    if (option != null && !menuItemList.Contains(option))
                    {
                        menuItemList.Add(option);
                    }
                }
            }

            // The log-out entry is always appended last, even when no stored options exist, so the
            // list is never empty; it carries only a description.
            menuItemList.Add(new ApplicationOption
            {
                Description = StringResources.MenuLogOut
            });

            return menuItemList;
        }

        /// <summary>
        /// Clears the session tokens and user JSON, but leaves the remembered username, password
        /// and dealer id in storage, so the login screen can still use them.
        /// </summary>
        public void LogOut()
        {
            Screen.AppInstance.SetCurrentUser(null);

            Screen.AppStorage.Remove("StorageKeyAuthenticationKey");
            Screen.AppStorage.Remove("StorageKeyUserJson");
            Screen.AppStorage.Remove("StorageKeyRefreshTokenKey");
            Screen.AppStorage.Remove("StorageKeyExpiredTimeKey");

            // The singleton is reset as well as storage, since HandleLoginSuccess fills both.
            AuthenticationInstance.Instance.RefreshToken = "";
            AuthenticationInstance.Instance.ExpiredTime = DateTime.MinValue;
            AuthenticationInstance.Instance.Token = "";

            // Login becomes the navigation root.
            Screen.Navigator.NavigateAsRoot(Screen.InitScreen(ScreenType.Login), true);
        }

        public async Task SaveExistingAppraisal()
        {
            await _appraisalSubmissionBusiness.SaveExistingAppraisal();
        }

        public async Task RemoveSoftLock()
        {
            // CurrentUser must be non-null here; the remove call runs only when the user is
            // flagged as locking an appraisal.
            if (Screen.AppInstance.CurrentUser.IsLockingAppraisal)
            {
                await _appraisalSubmissionBusiness.RemoveSoftLock();
            }
        }

        /// <summary>
        /// Conditions are matched by position: a working condition matches a server condition only
        /// when both margin percentages are equal under Equals. Only the first image of each match
        /// is considered, and working conditions with no server match are never sent.
        /// </summary>
        public async Task UpdateInteriorCondition(Appraisal appraisal)
        {
            var interiorConditions = AppraisalInstance.Instance.InteriorConditionList;
            if (interiorConditions != null && interiorConditions.Count > 0)
            {
                var originalConditions = appraisal.InteriorConditions;
                if (originalConditions != null && originalConditions.Count > 0)
                {
                    foreach (var condition in originalConditions)
                    {
                        var matchingCondition = interiorConditions.Find(obj =>
                        obj.MarginTopPercentage.Equals(condition.MarginTopPercentage) && obj.MarginLeftPercentage.Equals(condition.MarginLeftPercentage));
                        if (matchingCondition != null)
                        {
                            if (matchingCondition.ConditionImages != null && matchingCondition.ConditionImages.Count > 0)
                            {
                                //create new interior image
                                if (string.IsNullOrEmpty(matchingCondition.ConditionImages[0].ImageId))
                                {
                                    matchingCondition.ConditionImages[0].ConditionId = condition.ConditionId;

                                    var tempImageLocalUri = matchingCondition.ConditionImages[0].ImageLocalUri;
                                    if (!string.IsNullOrEmpty(tempImageLocalUri))
                                    {
                                        matchingCondition.ConditionImages[0].ImageString = Screen.GetImageString(tempImageLocalUri);
                                        await SubmitInteriorImage(condition, matchingCondition.ConditionImages[0]);
                                    }
                                }
                                // update interior image
                                else
                                {
                                    // An existing image with a local file is re-encoded and
                                    // replaced with PUT; with no local file and no URL it is
                                    // deleted; with a URL but no local file nothing is sent.
                                    var tempImageLocalUri = matchingCondition.ConditionImages[0].ImageLocalUri;
                                    if (!string.IsNullOrEmpty(tempImageLocalUri))
                                    {
                                        matchingCondition.ConditionImages[0].ImageString = Screen.GetImageString(tempImageLocalUri);
                                        await UpdateInteriorImage(condition, matchingCondition.ConditionImages[0]);
                                    }
                                    else if (string.IsNullOrEmpty(matchingCondition.ConditionImages[0].ImageUrl))
                                    {
                                        await DeleteInteriorImage(condition, matchingCondition.ConditionImages[0]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as UpdateInteriorCondition, applied to the exterior lists and endpoints.
        /// </summary>
        public async Task UpdateExteriorCondition(Appraisal appraisal)
        {
            var exteriorConditions = AppraisalInstance.Instance.ExteriorConditionList;
            if (exteriorConditions != null && exteriorConditions.Count > 0)
            {
                var originalConditions = appraisal.ExteriorConditions;
                if (originalConditions != null && originalConditions.Count > 0)
                {
                    foreach (var condition in originalConditions)
                    {
                        var matchingCondition = exteriorConditions.Find(obj =>
                        obj.MarginTopPercentage.Equals(condition.MarginTopPercentage) && obj.MarginLeftPercentage.Equals(condition.MarginLeftPercentage));

                        if (matchingCondition != null)
                        {
                            if (matchingCondition.ConditionImages != null && matchingCondition.ConditionImages.Count > 0)
                            {
                                //create new exterior image
                                if (string.IsNullOrEmpty(matchingCondition.ConditionImages[0].ImageId))
                                {
                                    matchingCondition.ConditionImages[0].ConditionId = condition.ConditionId;

                                    var tempImageLocalUri = matchingCondition.ConditionImages[0].ImageLocalUri;
                                    if (!string.IsNullOrEmpty(tempImageLocalUri))
                                    {
                                        matchingCondition.ConditionImages[0].ImageString = Screen.GetImageString(tempImageLocalUri);
                                        await SubmitExteriorImage(condition, matchingCondition.ConditionImages[0]);
                                    }
                                }
                                // update exterior image
                                else
                                {
                                    // With an ImageId: local file means PUT, no file and no URL
                                    // means DELETE, and a URL alone means unchanged.
                                    var tempImageLocalUri = matchingCondition.ConditionImages[0].ImageLocalUri;
                                    if (!string.IsNullOrEmpty(tempImageLocalUri))
                                    {
                                        matchingCondition.ConditionImages[0].ImageString = Screen.GetImageString(tempImageLocalUri);
                                        await UpdateExteriorImage(condition, matchingCondition.ConditionImages[0]);
                                    }
                                    else if (string.IsNullOrEmpty(matchingCondition.ConditionImages[0].ImageUrl))
                                    {
                                        await DeleteExteriorImage(condition, matchingCondition.ConditionImages[0]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each working image falls into one case: it has an AppraisalId and both URLs empty
        /// (delete), it has an AppraisalId and IsEdited (re-post), or it has no AppraisalId but a
        /// local file (first upload). Images fitting none of these are skipped.
        /// </summary>
        public async Task UpdateAppraisalImages(Appraisal appraisal)
        {
            var images = AppraisalInstance.Instance.Images;
            if (images != null && images.Count > 0)
            {
                foreach (var image in images)
                {
                    if (!string.IsNullOrEmpty(image.AppraisalId))
                    {
                        if (string.IsNullOrEmpty(image.ImageUrl) && string.IsNullOrEmpty(image.LocalImageUrl))
                        {
                            await DeleteImage(image);
                        }
                        else if (image.IsEdited)
                        {
                            // An edited image with no local file is posted with a null
                            // ImageString, which keeps the payload small.
                            image.ImageString = !string.IsNullOrEmpty(image.LocalImageUrl) ? Screen.GetImageString(image.LocalImageUrl) : null;
                            await SubmitImage(image);
                        }
                    }
                    else if (!string.IsNullOrEmpty(image.LocalImageUrl))
                    {
                        // New images take the given appraisal's id so the upload URL below names
                        // that appraisal.
                        image.AppraisalId = appraisal.AppraisalId;
                        image.ImageString = Screen.GetImageString(image.LocalImageUrl);
                        await SubmitImage(image);
                    }
                }

                // Runs once after the loop, whenever the list was non-empty.
                await UpdateHeroImage();
            }
        }

        public async Task GetAppraisal(string appraisalId)
        {
            // The dialog is shown before the request; it is not closed in this method.
            Screen.ShowProgressDialog();

            var url = $"{ServiceConstants.ServiceAppraisalsUrl}/{appraisalId}";
            await Screen.Client.ExecuteGet<AppraisalResponseObject>("ServiceGetUpdatedAppraisalsTag", url, null);
        }

        public async Task GetLocalCarHistoryReport(string vin)
        {
            Screen.ShowProgressDialog();

            var url = $"{ServiceConstants.ServiceGetLocalDealerAutoReportUrl}?vin={vin}";
            await Screen.Client.ExecuteGet<PdfReportResponseObject>("ServiceGetLocalDealerAutoReportTag", url, null);
        }

        public async Task GetCarHistoryReport(string vin)
        {
            Screen.ShowProgressDialog();

            var url = $"{ServiceConstants.ServiceGetDealerAutoReportUrl}?vin={vin}";
            await Screen.Client.ExecuteGet<PdfReportResponseObject>("ServiceGetDealerAutoReportTag", url, null);
        }

        public async Task SearchAppraisalByRegoNumberOrVin(string regoKey, string vinKey)
        {
            if (!string.IsNullOrEmpty(regoKey))
            {
                Screen.ShowProgressDialog();

                // Runs only when regoKey is non-empty; a null vinKey joins as an empty string, for
                // example "?regoKey=ABC&vinKey=".
                var url = ServiceConstants.ServiceAppraisalGetByRegoOrVinUrl + "?regoKey=" + regoKey + "&vinKey=" + vinKey;
                await Screen.Client.ExecuteGet<AppraisalSearchResponseObject>("ServiceAppraisalHistoryTag", url, null);
            }
        }

        public async Task SearchAppraisalByMakeFamily(int? makeId, string family)
        {
            Screen.ShowProgressDialog();

            // A null makeId is written as an empty value, giving "?makeId=&family=...".
            var url = $"{ServiceConstants.ServiceAppraisalGetByMakeFamilyUrl}?makeId={makeId}&family={family}";
            await Screen.Client.ExecuteGet<AppraisalSearchResponseObject>("ServiceSearchAppraisalByMakeFamilyTag", url, null);
        }

        public async Task<List<IDropDownItem>> GetMakes()
        {
            var result = await Screen.DatabaseStorage.GetAll<RedbookMake>();

            // ToList<IDropDownItem> copies the makes into a list typed by the interface; a null
            // result from storage throws here.
            return result.ToList<IDropDownItem>();
        }

        public async Task GetYearByMakeId(int makeId)
        {
            var url = $"{ServiceConstants.ServiceRedbookYearsUrl}?make={makeId}";
            await Screen.Client.ExecuteGet<RedbookYearResponseObject>("ServiceSearchAppraisalYearsTag", url, null);
        }

        public async Task GetFamilies(int makeId, string year)
        {
            var url = $"{ServiceConstants.ServiceRedbookFamiliesUrl}?make={makeId}&year={year}";
            await Screen.Client.ExecuteGet<RedbookFamiliesResponseObject>("ServiceSearchAppraisalFamiliesTag", url, null);
        }

        public async Task ShowAppraisalDetail(AppraisalSearchResult resultItem, string deviceId = null)
        {
            await _searchShareBusiness.HandleResultItemClick(resultItem, deviceId);
        }

        async Task SubmitImage(AppraisalImage image)
        {
            // Also used for edited images, so updates of plain appraisal images go through POST,
            // not PUT.
            var url = $"{ServiceConstants.ServiceAppraisalsUrl}/{image.AppraisalId}/Images";
            await Screen.Client.ExecutePost<AppraisalImageCreateResponseObject>("ServiceAppraisalImagesCreateTag", url, image);
        }

        async Task DeleteImage(AppraisalImage image)
        {
            // The URL uses the image's existing ImageId; an empty id leaves the path ending in
            // "/Images/".
            var url = $"{ServiceConstants.ServiceAppraisalsUrl}/{image.AppraisalId}/Images/{image.ImageId}";
            await Screen.Client.ExecuteDelete(url);
        }

        /// <summary>
        /// Only the first image flagged HeroImage is sent, and only if it already has an ImageId on
        /// the server.
        /// </summary>
        async Task UpdateHeroImage()
        {
            if (AppraisalInstance.Instance.Images != null && AppraisalInstance.Instance.Images.Count > 0)
            {
                var heroImage = AppraisalInstance.Instance.Images.Find(obj => obj.HeroImage);

                if (heroImage != null && !string.IsNullOrEmpty(heroImage.ImageId))
                {
                    heroImage.ImageString = null; // Remove to keep http call payload small

                    var url = $"{ServiceConstants.ServiceAppraisalsUrl}/{heroImage.AppraisalId}/Images";
                    await Screen.Client.ExecutePost<AppraisalImageCreateResponseObject>("ServiceAppraisalImagesCreateTag", url, heroImage);
                }
            }
        }

        async Task SubmitExteriorImage(AppraisalExteriorCondition condition, AppraisalConditionImage image)
        {
            // Create, update and hero requests all share the "ServiceAppraisalImagesCreateTag"
            // tag, so the tag alone cannot tell their responses apart.
            var url = $"{ServiceConstants.ServiceAppraisalsUrl}/{condition.AppraisalId}/ExteriorConditions/{condition.ConditionId}/Images";
            await Screen.Client.ExecutePost<AppraisalImageCreateResponseObject>("ServiceAppraisalImagesCreateTag", url, image);
        }

        /// <summary>
        /// Replaces an existing exterior image in place; the URL ends in the image's ImageId.
        /// </summary>
        async Task UpdateExteriorImage(AppraisalExteriorCondition condition, AppraisalConditionImage image)
        {
            var url = $"{ServiceConstants.ServiceAppraisalsUrl}/{condition.AppraisalId}/ExteriorConditions/{condition.ConditionId}/Images/{image.ImageId}";
            await Screen.Client.ExecutePut<AppraisalImageCreateResponseObject>("ServiceAppraisalImagesCreateTag", url, image);
        }

        /// <summary>
        /// Sends no body, only the condition and image ids in the path.
        /// </summary>
        async Task DeleteExteriorImage(AppraisalExteriorCondition condition, AppraisalConditionImage image)
        {
            var url = $"{ServiceConstants.ServiceAppraisalsUrl}/{condition.AppraisalId}/ExteriorConditions/{condition.ConditionId}/Images/{image.ImageId}";
            await Screen.Client.ExecuteDelete(url);
        }

        async Task SubmitInteriorImage(AppraisalInteriorCondition condition, AppraisalConditionImage image)
        {
            // Interior counterpart of SubmitExteriorImage, differing only in the
            // "InteriorConditions" path segment.
            var url = $"{ServiceConstants.ServiceAppraisalsUrl}/{condition.AppraisalId}/InteriorConditions/{condition.ConditionId}/Images";
            await Screen.Client.ExecutePost<AppraisalImageCreateResponseObject>("ServiceAppraisalImagesCreateTag", url, image);
        }

        async Task UpdateInteriorImage(AppraisalInteriorCondition condition, AppraisalConditionImage image)
        {
            // Interior counterpart of UpdateExteriorImage; the ImageId must be set for the URL to
            // name the image.
            var url = $"{ServiceConstants.ServiceAppraisalsUrl}/{condition.AppraisalId}/InteriorConditions/{condition.ConditionId}/Images/{image.ImageId}";
            await Screen.Client.ExecutePut<AppraisalImageCreateResponseObject>("ServiceAppraisalImagesCreateTag", url, image);
        }

        async Task DeleteInteriorImage(AppraisalInteriorCondition condition, AppraisalConditionImage image)
        {
            // Interior counterpart of DeleteExteriorImage, with no request body.
            var url = $"{ServiceConstants.ServiceAppraisalsUrl}/{condition.AppraisalId}/InteriorConditions/{condition.ConditionId}/Images/{image.ImageId}";
            await Screen.Client.ExecuteDelete(url);
        }
    }
}
