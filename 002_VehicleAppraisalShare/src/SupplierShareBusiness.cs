/*
 * Drives the supplier-offer screens. It requests offer lists and appraisals, finds the current
 * user's own offer in an appraisal, builds a role-filtered status list, and validates offers
 * before sending them. GetUserSupplierOffer stores the match in _userSupplierOffer, and the public
 * SubmitOffer changes and sends that stored object. GetUserSupplierOffer must therefore run first,
 * or a submit silently does nothing. Submit and update both PUT to the same offer URL and differ
 * only in tag and in whether the nested appraisal is cleared.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Share
{
    public class SupplierShareBusiness : BaseShareBusiness<IScreen>
    {
        /// <summary>
        /// Built once, from the user current at the first read. A later role change is not picked
        /// up. A user who is neither valuer nor supplier gets an empty list, which is cached,
        /// because only null triggers a rebuild.
        /// </summary>
        public List<SupplierOfferStatus> StatusList
        {
            get
            {
                if (statusList == null)
                {
                    statusList = GetOfferStatusListByUserRole();
                }
                return statusList;
            }
        }
        private List<SupplierOfferStatus> statusList;
        private AppraisalSupplierOffer _userSupplierOffer;

        public SupplierShareBusiness(IScreen screen) : base(screen) { }

        #region Api Request

        public async Task RequestSupplierOfferList(bool isFollowing = false)
        {
            Screen.ShowProgressDialog();
            // A bool interpolates as "True" or "False", e.g.
            // "...?isFollowing=False&isGroup=true&start=0&limit=99". Only the first 99 entries are
            // asked for. The tag lets handlers tell the following list from the full list.
            var url = $"{ServiceConstants.ServiceSupplierOfferListUrl}?isFollowing={isFollowing}&isGroup=true&start=0&limit=99";
            var tag = isFollowing ? "ServiceSupplierOfferFollowingTag" : "ServiceSupplierOfferListTag";
            await Screen.Client.ExecuteGet<SupplierOfferListResponseObject>(tag, url, null);
        }

        public async Task RequestAppraisal(string appraisalId)
        {
            Screen.ShowProgressDialog();
            var url = $"{ServiceConstants.ServiceAppraisalsUrl}/{appraisalId}";
            await Screen.Client.ExecuteGet<AppraisalResponseObject>("ServiceGetAppraisalsTag", url, null);
        }
        #endregion

        #region Offer List Business Logic
        /// <summary>
        /// Matches on SupplierName equal to the current user's Email. Each call overwrites
        /// _userSupplierOffer, with null when there is no match or no suppliers, so a later submit
        /// then sends nothing.
        /// </summary>
        public AppraisalSupplierOffer GetUserSupplierOffer(Appraisal appraisal)
        {
            if (appraisal?.Suppliers != null && appraisal.Suppliers.Count > 0)
            {
                var user = Screen.AppInstance.CurrentUser;
                _userSupplierOffer = appraisal.Suppliers.Find(obj => obj.SupplierName == user.Email);
                return _userSupplierOffer;
            }
            _userSupplierOffer = null;
            return null;
        }

        /// <summary>
        /// Statuses run from 10 down to 1, and the Where filters below keep this descending order.
        /// </summary>
        List<SupplierOfferStatus> GetOfferStatusList()
        {
            return new List<SupplierOfferStatus>
            {
                new SupplierOfferStatus{ Status = 10 },
                new SupplierOfferStatus{ Status = 9 },
                new SupplierOfferStatus{ Status = 8 },
                new SupplierOfferStatus{ Status = 7 },
                new SupplierOfferStatus{ Status = 6 },
                new SupplierOfferStatus{ Status = 5 },
                new SupplierOfferStatus{ Status = 4 },
                new SupplierOfferStatus{ Status = 3 },
                new SupplierOfferStatus{ Status = 2 },
                new SupplierOfferStatus{ Status = 1 }
            };
        }

        public List<SupplierOfferStatus> GetOfferStatusListByUserRole()
        {
            var user = Screen.AppInstance.CurrentUser;
            var fullList = GetOfferStatusList();
            var returnList = new List<SupplierOfferStatus>();
            if (user.IsValuer)
            {
                // Cutoffs come from StatusByString on the localized status names, not from fixed
                // numbers. The valuer check comes first, so a user who is both valuer and supplier
                // gets the valuer list.
                returnList = fullList.Where(status => status.Status >= AppraisalSupplierOffer.StatusByString(StringResources.OfferStatusOfferOutbid)).ToList();
            }
            else if (user.IsSupplier)
            {
                // Suppliers keep every status at or below Reviewed Pass, plus the single Available
                // For Bidding status.
                returnList = fullList.Where(status => status.Status <= AppraisalSupplierOffer.StatusByString(StringResources.OfferStatusReviewedPass) || status.Status == AppraisalSupplierOffer.StatusByString(StringResources.OfferStatusAvailableForBidding)).ToList();
            }
            return returnList;
        }

        /// <summary>
        /// Only statuses 1, 2 and 3 are accepted. Statuses 1 and 3 are sent with any price,
        /// including 0. Status 2 needs a positive price, e.g. status 2 with price 0 shows the price
        /// error, while status 3 with price 0 is sent. With no stored offer, nothing is sent and no
        /// error is shown.
        /// </summary>
        public async Task SubmitOffer(string appraisalId, double price, int status)
        {
            if (status == 1 ||
                status == 2 ||
                status == 3)
            {
                if (status == 1 ||
                    status == 3)
                {
                    if (_userSupplierOffer != null)
                    {
                        // Mutates the stored offer before sending, so it keeps the new status and
                        // price even if the request fails.
                        _userSupplierOffer.AppraisalStatus = status;
                        _userSupplierOffer.OfferPrice = price;
                        await SubmitOffer(_userSupplierOffer);
                    }
                }
                else
                {
                    if (price > 0)
                    {
                        if (_userSupplierOffer != null)
                        {
                            _userSupplierOffer.AppraisalStatus = status;
                            _userSupplierOffer.OfferPrice = price;
                            await SubmitOffer(_userSupplierOffer);
                        }
                    }
                    else
                    {
                        Screen.ShowErrorDialog(StringResources.ErrorOfferPriceRequired);
                    }
                }
            }
            else
            {
                Screen.ShowErrorDialog(StringResources.ErrorOfferStatusInvalid);
            }
        }
        
        public async Task<bool> UpdateSupplierOffer(AppraisalSupplierOffer supplierOffer, int status)
        {
            // The status must lie between the Outbid and Accepted Confirmed values, both
            // inclusive.
            if (status >= AppraisalSupplierOffer.StatusByString(StringResources.OfferStatusOfferOutbid) && status <= AppraisalSupplierOffer.StatusByString(StringResources.OfferStatusAcceptedConfirmed))
            {
                // && binds tighter than ||, so this passes when the price is positive or when the
                // status is none of Outbid, Offer Pending, Accepted Pending and Accepted
                // Confirmed. Those four statuses therefore need a price above 0, and the others
                // pass without one.
                if ((supplierOffer.OfferPrice != null && supplierOffer.OfferPrice.Value > 0) ||
                    (status != AppraisalSupplierOffer.StatusByString(StringResources.OfferStatusOfferOutbid)) &&
                    (status != AppraisalSupplierOffer.StatusByString(StringResources.OfferStatusOfferPending)) &&
                    (status != AppraisalSupplierOffer.StatusByString(StringResources.OfferStatusAcceptedPending)) &&
                    (status != AppraisalSupplierOffer.StatusByString(StringResources.OfferStatusAcceptedConfirmed)))
                {
                    supplierOffer.AppraisalStatus = status;
                    await UpdateOffer(supplierOffer);
                    // True only means the update request was awaited. The status is written to the
                    // offer only after validation passes.
                    return true;
                }
                else
                {
                    Screen.ShowErrorDialog(StringResources.ErrorBidPriceEmpty);
                    return false;
                }
            }
            Screen.ShowErrorDialog(StringResources.ErrorOfferStatusInvalid);
            return false;
        }

        /// <summary>
        /// Returns false only when some offer in the list is Accepted Confirmed and the selected
        /// offer is currently Declined. A null or empty list, or a null selection, returns true.
        /// </summary>
        public bool AllowAppraiserChangeStatus(List<AppraisalSupplierOffer> offerList, AppraisalSupplierOffer selectedOffer)
        {
            if (offerList != null && offerList.Count > 0)
            {
                if (offerList.Exists(obj => obj.AppraisalStatus.HasValue && obj.AppraisalStatus.Value == AppraisalSupplierOffer.StatusByString(StringResources.OfferStatusAcceptedConfirmed)) && selectedOffer != null && selectedOffer.AppraisalStatus.HasValue && selectedOffer.AppraisalStatus.Value == AppraisalSupplierOffer.StatusByString(StringResources.OfferStatusOfferDeclined))
                {
                    return false;
                }
            }
            return true;
        }

        public async Task RequestAppraisalOffers(string appraisalId) 
        {
            Screen.ShowProgressDialog();
            var url = $"{ServiceConstants.ServiceAppraisalsUrl}/{appraisalId}/SupplierOffers";
            // Reuses the non-following list tag, so the handler for that tag receives both this
            // response and the full offer list.
            await Screen.Client.ExecuteGet<SupplierOfferListResponseObject>("ServiceSupplierOfferListTag", url, null);
        }

        #endregion

        private async Task SubmitOffer(AppraisalSupplierOffer supplierOffer)
        {
            Screen.ShowProgressDialog();
            // Clears the nested appraisal on the shared offer object so the body carries none, and
            // anything reading this offer later sees it as null.
            supplierOffer.VehicleAppraisal = null;
            var url = $"{ServiceConstants.ServiceSupplierOfferListUrl}/{supplierOffer.SupplierId}";
            await Screen.Client.ExecutePut<SupplierOfferResponseObject>("ServiceSupplierOfferSubmitTag", url, supplierOffer);
        }

        private async Task UpdateOffer(AppraisalSupplierOffer supplierOffer)
        {
            Screen.ShowProgressDialog();
            // Same URL as SubmitOffer, but the nested appraisal is left on the object and the tag
            // differs.
            var url = $"{ServiceConstants.ServiceSupplierOfferListUrl}/{supplierOffer.SupplierId}";
            await Screen.Client.ExecutePut<SupplierOfferResponseObject>("ServiceSupplierOfferUpdateTag", url, supplierOffer);
        }
    }
}
