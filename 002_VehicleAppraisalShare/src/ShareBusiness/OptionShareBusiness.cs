/*
 * Loads vehicle option types and their categories, and moves option choices between that lookup
 * data and the appraisal in AppraisalInstance.Instance. SyncOptionTypeCategory marks which
 * categories already have active appraisal options. It then rebuilds SelectedOptionCategoryList
 * with copies of those categories and their option lists, priced from the stored options. After
 * the user edits IsIncluded, Price and OptionDescription there, SyncAppraisalOptions writes them
 * back into OptionList as active or inactive records. Category id 0 is a pseudo-category for all
 * options and is never kept in the selected list.
 */
using System.Collections.Generic;
using System.Linq;

namespace VehicleAppraisal.Share.ShareBusiness
{
    public class OptionShareBusiness : BaseShareBusiness<IScreen>
    {
        public OptionShareBusiness(IScreen screen) : base(screen)
        {
        }

        /// <summary>
        /// Sends one request per category in sequence, all under the same tag, with the current
        /// user's DefaultLocationId in the query. Results are not collected here.
        /// </summary>
        public async System.Threading.Tasks.Task RequestOptionTypeList(List<VehicleOptionTypeCategory> vehicleOptionTypeCategoryList)
        {
            var user = Screen.AppInstance.CurrentUser;
            var locationId = user.DefaultLocationId;
            foreach (var category in vehicleOptionTypeCategoryList)
            {
                var url = string.Format("{0}?companyId={1}&locationId={2}&categoryId={3}", ServiceConstants.ServiceOptionTypeListUrl, locationId, locationId, category.Id);
                await Screen.Client.ExecuteGet<VehicleOptionTypeResponseObject>("ServiceOptionTypeListTag", url);
            }
        }

        /// <summary>
        /// The category list is requested before the unfiltered option list, each awaited in turn.
        /// </summary>
        public async System.Threading.Tasks.Task RequestOptionTypeData()
        {
            await RequestOptionTypeCategoryList();
            await RequestOptionTypeList();
        }

        public async System.Threading.Tasks.Task RequestOptionTypeCategoryList()
        {
            await Screen.Client.ExecuteGet<VehicleOptionTypeCategoryResponseObject>("ServiceOptionTypeCatetoryListTag", ServiceConstants.ServiceOptionTypeCategoryListUrl);
        }

        /// <summary>
        /// Leaves companyId, locationId and categoryId empty in the query, unlike the per-category
        /// overload above.
        /// </summary>
        public async System.Threading.Tasks.Task RequestOptionTypeList()
        {
            var url = string.Format("{0}?companyId={1}&locationId={2}&categoryId={3}", ServiceConstants.ServiceOptionTypeListUrl, "", "", "");
            await Screen.Client.ExecuteGet<VehicleOptionTypeResponseObject>("ServiceOptionTypeListTag", url);
        }

        /// <summary>
        /// Returns the input unchanged when either list is null or empty. Otherwise it updates
        /// IsSelected on the categories, then rebuilds the stored selected-category list from them.
        /// </summary>
        public List<VehicleOptionTypeCategory> SyncOptionTypeCategory(List<VehicleOptionTypeCategory> categories, List<VehicleOptionType> options)
        {
            if (categories == null || categories.Count == 0 || options == null || options.Count == 0)
            {
                return categories;
            }

            SelectCategoriesBasedOnOptions(categories, options);

            SyncSelectedCategories(categories, options);
            return categories;
        }

        /// <summary>
        /// Sets each category's IsSelected to whether any Active appraisal option points at an
        /// option type in that category. Example: an active option with OptionTypeId 7, where type
        /// 7 belongs to category 3, selects category 3 and clears categories with no such option.
        /// With no stored options, IsSelected is left as it came in.
        /// </summary>
        private static void SelectCategoriesBasedOnOptions(List<VehicleOptionTypeCategory> categories, List<VehicleOptionType> options)
        {
            var optionList = AppraisalInstance.Instance.OptionList;
            if (optionList == null || optionList.Count == 0)
            {
                return;
            }

            foreach (var category in categories)
            {
                category.IsSelected = optionList.Any(option => option.Status == (int)OptionStatus.Active
                                                     && options.Any(o => o.Id == option.OptionTypeId
                                                                    && o.VehicleOptionTypeCategoryId == category.Id));
            }
        }

        /// <summary>
        /// Builds a fresh copy of each selected category other than the all-items one. A category
        /// already in the stored list keeps its earlier option objects, so edits made there carry
        /// over; any other category takes its options from the given list. Unselected categories
        /// are dropped, and empty input empties the stored list.
        /// </summary>
        public void SyncSelectedCategories(List<VehicleOptionTypeCategory> categories, List<VehicleOptionType> options)
        {
            var selectedCategories = new List<VehicleOptionTypeCategory>();
            if (categories?.Count > 0 && options?.Count > 0)
            {
                foreach (var category in categories)
                {
                    if (category.Id != GetAllCategoryItemId() && category.IsSelected)
                    {
                        var categoryItem = new VehicleOptionTypeCategory
                        {
                            Id = category.Id,
                            Description = category.Description,
                            IsSelected = category.IsSelected
                        };
                        var selectedCategory = AppraisalInstance.Instance.SelectedOptionCategoryList.Find(cat => cat.Id == category.Id);
                        if (selectedCategory != null)
                        {
                            categoryItem.OptionTypeList = SyncOptionsFromAppraisal(selectedCategory.OptionTypeList);
                        }
                        else
                        {
                            var optionList = options.FindAll(opt => opt.VehicleOptionTypeCategoryId == category.Id);
                            categoryItem.OptionTypeList = SyncOptionsFromAppraisal(optionList);
                        }
                        selectedCategories.Add(categoryItem);
                    }
                }
            }

            // Clear comes after all the Find calls above, which read the old entries.
            AppraisalInstance.Instance.SelectedOptionCategoryList.Clear();
            AppraisalInstance.Instance.SelectedOptionCategoryList.AddRange(selectedCategories);
        }

        /// <summary>
        /// Returns only options whose StatusId is Active, but updates every given option. An option
        /// with an Active appraisal record gets that record's value and description and IsIncluded
        /// true; any other option is cleared. When no option is active or the appraisal has no
        /// options, nothing is updated.
        /// </summary>
        private List<VehicleOptionType> SyncOptionsFromAppraisal(List<VehicleOptionType> options)
        {
            var selectedOptionList = options.FindAll(o => o.StatusId == (int)OptionStatus.Active);
            var appraisalOptionList = AppraisalInstance.Instance.OptionList;
            if (selectedOptionList.Count == 0 || appraisalOptionList == null || appraisalOptionList.Count == 0)
            {
                return selectedOptionList;
            }

            foreach (var option in options)
            {
                var appraisalOption = appraisalOptionList.Find(o => o.OptionTypeId == option.Id && o.Status != null && o.Status.Value == (int)AppraisalOptionStatus.Active);
                if (appraisalOption != null)
                {
                    option.Price = appraisalOption.OptionValue;
                    option.OptionDescription = appraisalOption.Description;
                    option.IsIncluded = true;
                }
                else
                {
                    option.Price = null;
                    option.OptionDescription = null;
                    option.IsIncluded = false;
                }
            }

            return selectedOptionList;
        }

        /// <summary>
        /// Writes the included flags back into OptionList, matching by OptionTypeId whatever the
        /// stored status. Included options create or refresh an Active record, and excluded ones
        /// mark an existing record Inactive. Records are never removed, and options outside the
        /// selected categories are left untouched.
        /// </summary>
        public void SyncAppraisalOptions()
        {
            var selectedCategoryList = AppraisalInstance.Instance.SelectedOptionCategoryList;
            if (selectedCategoryList == null || selectedCategoryList.Count == 0)
            {
                return;
            }
            foreach (var category in selectedCategoryList)
            {
                if (category.OptionTypeList != null && category.OptionTypeList.Count > 0)
                {
                    foreach (var optionInCategory in category.OptionTypeList)
                    {
                        var dbOption = AppraisalInstance.Instance.OptionList.Find(opt => opt.OptionTypeId == optionInCategory.Id);
                        if (optionInCategory.IsIncluded)
                        {
                            if (dbOption == null)
                            {
                                dbOption = new AppraisalOption();
                                SetActiveOptionInfo(dbOption, optionInCategory);
                                AppraisalInstance.Instance.OptionList.Add(dbOption);
                            }
                            else
                            {
                                SetActiveOptionInfo(dbOption, optionInCategory);
                            }
                        }
                        else
                        {
                            if (dbOption != null)
                            {
                                SetInactiveOptionInfo(dbOption);
                            }
                        }
                    }
                }
            }
        }

        private static void SetActiveOptionInfo(AppraisalOption option, VehicleOptionType optionType)
        {
            option.Status = (int)AppraisalOptionStatus.Active;
            option.OptionTypeId = optionType.Id;
            option.Description = optionType.OptionDescription;
            option.OptionValue = optionType.Price;
        }

        /// <summary>
        /// OptionTypeId is kept, so SyncAppraisalOptions can find and reactivate this record later.
        /// </summary>
        private static void SetInactiveOptionInfo(AppraisalOption option)
        {
            option.Status = (int)AppraisalOptionStatus.Inactive;
            option.Description = string.Empty;
            option.OptionValue = null;
        }

        /// <summary>
        /// Id of the all-items pseudo-category, used by CreateAllCategoryItem and skipped by
        /// SyncSelectedCategories.
        /// </summary>
        public int GetAllCategoryItemId()
        {
            return 0;
        }

        /// <summary>
        /// Builds the all-items pseudo-category, which starts unselected and uses the All status.
        /// </summary>
        public VehicleOptionTypeCategory CreateAllCategoryItem(string description)
        {
            return new VehicleOptionTypeCategory
            {
                Id = GetAllCategoryItemId(),
                Description = description,
                StatusId = (int)VehicleOptionTypeCategoryStatus.All,
                IsSelected = false
            };
        }
    }
}
