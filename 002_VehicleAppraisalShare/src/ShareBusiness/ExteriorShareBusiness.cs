/*
 * Keeps the exterior part of the shared appraisal in step with the screen. It requests reference
 * data through the screen's client, records the chosen body style, and copies tyre and damage
 * conditions between lookup lists and AppraisalInstance.Instance. Every method reads or writes
 * that one shared appraisal object, so a body style must be set before AddCondition runs.
 * SyncTyreCategoryList fills a category list from the stored tyre conditions for display.
 * SyncTyreConditionList later writes the edited list back, replacing the stored one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VehicleAppraisal.Share.ShareBusiness
{
    public class ExteriorShareBusiness : BaseShareBusiness<IScreen>
    {
        public ExteriorShareBusiness(IScreen screen) : base(screen)
        {
        }

        /// <summary>
        /// The condition request is awaited before the body style request, so the two run one after
        /// the other. Neither result is returned here.
        /// </summary>
        public async System.Threading.Tasks.Task RequestBodyStyle()
        {
            await Screen.Client.ExecuteGet<VehicleExteriorConditionResponseObject>("ServiceExteriorConditionTag", ServiceConstants.ServiceVehicleExteriorConditionUrl);

            await Screen.Client.ExecuteGet<VehicleExteriorBodyStyleResponseObject>("ServiceExteriorBodyStyleTag", ServiceConstants.ServiceVehicleExteriorBodyStyleUrl);
        }

        public async System.Threading.Tasks.Task RequestTyreCategory()
        {
            await Screen.Client.ExecuteGet<VehicleTyreCategoryResponseObject>("ServiceVehicleTyreCategoryTag", ServiceConstants.ServiceVehicleTyreCategoryUrl);
        }

        public async System.Threading.Tasks.Task RequestTyreConditions()
        {
            await Screen.Client.ExecuteGet<TyreConditionResponseObject>("ServiceGetTyreConditionsTag", ServiceConstants.ServiceTyreConditionsUrl);
        }

        /// <summary>
        /// Defaults the body style to the first entry only when none is chosen yet. A null or empty
        /// list, or an earlier choice, leaves the stored id as it is.
        /// </summary>
        public void SetSelectedBodyStyle(List<VehicleExteriorBodyStyle> bodyStyles)
        {
            if (!AppraisalInstance.Instance.ExteriorBodyStyleId.HasValue && bodyStyles != null && bodyStyles.Count > 0)
            {
                AppraisalInstance.Instance.ExteriorBodyStyleId = bodyStyles.First().BodyStyleId;
            }
        }

        public void HandleBodyStyleSelected(VehicleExteriorBodyStyle bodyStyle)
        {
            AppraisalInstance.Instance.ExteriorBodyStyleId = bodyStyle.BodyStyleId;
        }

        public double GetTotalCost()
        {
            return AppraisalInstance.Instance.UpdateTotalExteriorConditionCost();
        }

        /// <summary>
        /// Copies the id of each category's Active stored tyre condition onto that category,
        /// changing the given objects and returning the same list. Categories with no active match
        /// keep the TyreConditionId they already had, and a null list comes back as null.
        /// </summary>
        public List<VehicleTyreCategory> SyncTyreCategoryList(List<VehicleTyreCategory> tyreCategoryList)
        {
            if (tyreCategoryList != null && tyreCategoryList.Count > 0)
            {
                var existingTyreConditionList = AppraisalInstance.Instance.TyreConditionList;
                if (existingTyreConditionList != null && existingTyreConditionList.Count > 0)
                {
                    foreach (var tyreCategory in tyreCategoryList)
                    {
                        var existingCondition = existingTyreConditionList.Find(obj => obj.TyreCategoryId == tyreCategory.CategoryId && obj.Status != null && obj.Status.Value == (int)TyreConditionStatus.Active);
                        if (existingCondition != null)
                        {
                            tyreCategory.TyreConditionId = existingCondition.TyreConditionId;
                        }
                    }
                }
            }
            return tyreCategoryList;
        }

        /// <summary>
        /// Rebuilds the stored tyre conditions from the categories. Example: category 1 is at
        /// condition 5, and category 2 is at null but has a stored entry. Category 1 gets an Active
        /// entry with id 5, reusing any stored entry for it whatever its status. Category 2's entry
        /// becomes InactiveManual with a null id. Entries for categories not in the input are
        /// dropped, and a null or empty input empties the list.
        /// </summary>
        public void SyncTyreConditionList(List<VehicleTyreCategory> tyreCategoryList)
        {
            var tyreConditionList = new List<AppraisalTyreCondition>();
            if (tyreCategoryList != null && tyreCategoryList.Count > 0)
            {
                foreach (var tyreCategory in tyreCategoryList)
                {
                    // A null or non-positive id counts as no condition chosen.
                    if (tyreCategory.TyreConditionId != null && tyreCategory.TyreConditionId > 0)
                    {
                        var dbTyreCondition = AppraisalInstance.Instance.TyreConditionList.Find(obj => obj.TyreCategoryId == tyreCategory.CategoryId);
                        if (dbTyreCondition == null)
                        {
                            dbTyreCondition = new AppraisalTyreCondition();
                        }
                        dbTyreCondition.Status = (int)TyreConditionStatus.Active;
                        dbTyreCondition.TyreCategoryId = tyreCategory.CategoryId;
                        dbTyreCondition.TyreConditionId = tyreCategory.TyreConditionId;
                        tyreConditionList.Add(dbTyreCondition);
                    }
                    else
                    {
                        var tyreCondition = AppraisalInstance.Instance.TyreConditionList.Find(obj => obj.TyreCategoryId == tyreCategory.CategoryId);
                        if (tyreCondition != null)
                        {
                            tyreCondition.Status = (int)TyreConditionStatus.InactiveManual;
                            tyreCondition.TyreConditionId = null;
                            tyreConditionList.Add(tyreCondition);
                        }
                    }
                }
            }
            // Clear runs only after every lookup above. The new list still refers to the reused
            // entries, so clearing does not lose them.
            AppraisalInstance.Instance.TyreConditionList.Clear();
            AppraisalInstance.Instance.TyreConditionList.AddRange(tyreConditionList);
        }

        /// <summary>
        /// Returns a new filtered list when there are conditions. Otherwise it returns the stored
        /// list itself, which may be null or empty, not a copy.
        /// </summary>
        public List<AppraisalExteriorCondition> GetActiveConditions()
        {
            var conditionList = AppraisalInstance.Instance.ExteriorConditionList;
            if (conditionList?.Count > 0)
            {
                return conditionList.FindAll(condition => condition.Status == (int)ExteriorConditionStatus.Active);
            }
            return conditionList;
        }

        /// <summary>
        /// A null argument is ignored. ExteriorBodyStyleId must already hold a value, set by
        /// SetSelectedBodyStyle or HandleBodyStyleSelected, or reading Value throws
        /// InvalidOperationException.
        /// </summary>
        public void AddCondition(AppraisalExteriorCondition exteriorCondition)
        {
            if (exteriorCondition != null)
            {
                exteriorCondition.Status = (int)ExteriorConditionStatus.Active;
                exteriorCondition.BodyStyleId = AppraisalInstance.Instance.ExteriorBodyStyleId.Value;
                AppraisalInstance.Instance.ExteriorConditionList.Add(exteriorCondition);
            }
        }
    }
}
