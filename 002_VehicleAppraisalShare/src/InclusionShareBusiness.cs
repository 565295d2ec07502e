/*
 * Moves vehicle inclusion choices between the service's inclusion list and the appraisal's own
 * AppraisalInstance.Instance.InclusionList. SyncVehicleInclusion keeps only the active inclusions
 * and fills their screen values from the appraisal's active entries. SyncAppraisalnclusion
 * rebuilds the appraisal list from the edited values. Status 1 marks an active entry, and Status 2
 * marks one that is kept but flagged as removed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VehicleAppraisal.Share
{
    public class InclusionShareBusiness : BaseShareBusiness<IScreen>
    {
        public InclusionShareBusiness(IScreen screen) : base(screen)
        {
        }

        public async Task RequestInclusionList()
        {
            var locationId = Screen.AppInstance.CurrentUser.DefaultLocationId;
            // companyId is sent empty, and the location is always the current user's default, not
            // the appraisal's own location.
            string url = string.Format("{0}?companyId={1}&locationId={2}", ServiceConstants.ServiceVehicleInclusionUrl, "", locationId);
            await Screen.Client.ExecuteGet<VehicleInclusionListResponseObject>("ServiceVehicleInclusionTag", url);
        }

        /// <summary>
        /// Returns only inclusions with Status 1. Each takes IsIncluded, Price and description from
        /// the appraisal entry with the same id whose Status is also 1. The input must not be null;
        /// when nothing is active, an empty list is returned.
        /// </summary>
        public List<VehicleInclusion> SyncVehicleInclusion(List<VehicleInclusion> vehicleInclusionList)
        {
            var activeVehicleInclusionList = vehicleInclusionList.FindAll(obj => obj.Status == 1);
            if (activeVehicleInclusionList != null && activeVehicleInclusionList.Count > 0)
            {
                var appraisalInclusionList = AppraisalInstance.Instance.InclusionList;
                if (appraisalInclusionList != null && appraisalInclusionList.Count > 0)
                {
                    foreach (VehicleInclusion vehicleInclusion in activeVehicleInclusionList)
                    {
                        var inclusion = appraisalInclusionList.Find(delegate (AppraisalInclusion obj) { return obj.VehicleInclusionId == vehicleInclusion.Id && obj.Status != null && (int)obj.Status == 1; });
                        if (inclusion != null)
                        {
                            vehicleInclusion.IsIncluded = inclusion.IsIncluded;
                            vehicleInclusion.Price = inclusion.InclusionValue;
                            vehicleInclusion.InclusionDescription = inclusion.Description;
                        }
                    }
                }
            }

            return activeVehicleInclusionList;
        }

        /// <summary>
        /// Rebuilds the shared list in place, so any other reference to that list sees the new
        /// contents. An inclusion counts as used when it is ticked, has a non-zero price or has a
        /// description; its entry is reused or created and set to Status 1. An unused inclusion
        /// keeps an existing entry with Status 2, and no new entry is made for it. Entries whose id
        /// is not in the input are dropped, and a null or empty input clears the list. Example: A
        /// ticked, B unused but saved before, and C unused and never saved give A with Status 1 and
        /// B with Status 2.
        /// </summary>
        public void SyncAppraisalnclusion(List<VehicleInclusion> vehicleInclusionList)
        {
            var clonedAppraisalInclusionList = new List<AppraisalInclusion>();

            if (vehicleInclusionList != null && vehicleInclusionList.Count > 0)
            {
                foreach (VehicleInclusion vehicleInclusion in vehicleInclusionList)
                {
                    // A price of 0 on its own does not count, so entering zero with no tick or
                    // description marks the inclusion removed.
                    if (vehicleInclusion.IsIncluded || (vehicleInclusion.Price != null && vehicleInclusion.Price != 0) || !string.IsNullOrEmpty(vehicleInclusion.InclusionDescription))
                    {
                        var inclusion = AppraisalInstance.Instance.InclusionList.Find(delegate (AppraisalInclusion obj) { return obj.VehicleInclusionId == vehicleInclusion.Id; });
                        if (inclusion == null)
                        {
                            inclusion = new AppraisalInclusion();
                        }

                        inclusion.Status = 1;
                        inclusion.VehicleInclusionId = vehicleInclusion.Id;
                        inclusion.IsIncluded = vehicleInclusion.IsIncluded;
                        inclusion.InclusionValue = vehicleInclusion.Price;
                        inclusion.Description = vehicleInclusion.InclusionDescription;

                        clonedAppraisalInclusionList.Add(inclusion);
                    }
                    else
                    {
                        var inclusion = AppraisalInstance.Instance.InclusionList.Find(delegate (AppraisalInclusion obj) { return obj.VehicleInclusionId == vehicleInclusion.Id; });
                        if (inclusion != null)
                        {
                            inclusion.Status = 2;
                            inclusion.IsIncluded = vehicleInclusion.IsIncluded;
                            inclusion.InclusionValue = vehicleInclusion.Price;
                            inclusion.Description = vehicleInclusion.InclusionDescription;

                            clonedAppraisalInclusionList.Add(inclusion);
                        }
                    }
                }
            }

            // Reused entries were already collected into the new list, so clearing the shared list
            // does not lose them.
            AppraisalInstance.Instance.InclusionList.Clear();
            AppraisalInstance.Instance.InclusionList.AddRange(clonedAppraisalInclusionList);
        }
    }
}
