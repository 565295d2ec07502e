/*
 * Drives the option-selection page of an appraisal: a grid of option type categories, a list of
 * option types for the selected categories, and the running total cost. OnStart first binds from
 * locally stored categories and option types, then requests fresh data through
 * OptionShareBusiness; OnResponseSuccess stores what arrives and rebinds. Category clicks change
 * IsSelected flags, and SyncThenBindOptions then rebuilds the option list. Checking options or
 * confirming the price dialog resyncs the appraisal options and recomputes the total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;
using VehicleAppraisal.Share.ShareBusiness;
using AndroidRecyclerView = Android.Support.V7.Widget.RecyclerView;

namespace VehicleAppraisal.Android
{
    public class OptionDetailListPageFragment : BasePagerFragment
    {
        TextView _txtPrice;
        Button _btnNext;
        AndroidRecyclerView _rvOptionTypeCategory;
        OptionTypeCategoryAdapter _categoryAdapter;
        AndroidRecyclerView _rvOptionDetailList;
        OptionDetailListAdapter _adapter;
        List<VehicleOptionTypeCategory> _optionTypeCategoryList;
        List<VehicleOptionType> _optionTypeList;
        OptionShareBusiness _optionSB;
        /// <summary>
        /// Last price dialog shown, kept so OptionAdapter_OnAddPrice does not open a second one
        /// while it is visible.
        /// </summary>
        AppDialogFragment dialog;

        protected override int FragmentLayoutResId => Resource.Layout.fragment_option_detail_list;

        protected override void BindControls(View rootView)
        {
            _rvOptionTypeCategory = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvOptionTypeCategory);
            _rvOptionTypeCategory.SpanCount = 3;
            _rvOptionTypeCategory.LayoutType = RecyclerViewType.Grid;

            _rvOptionDetailList = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvOptionList);
            _rvOptionDetailList.LayoutType = RecyclerViewType.ListVertical;
            _rvOptionDetailList.NestedScrollingEnabled = false;
            _rvOptionDetailList.HasFixedSize = true;

            _txtPrice = rootView.FindViewById<TextView>(Resource.Id.txtPrice);
            _btnNext = rootView.FindViewById<Button>(Resource.Id.btnNext);
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();
            _optionSB = new OptionShareBusiness(this);

            // Both adapters start empty, and data is bound in OnStart once the storage reads
            // finish. This method uses the views found in BindControls, so those must already be
            // bound.
            _categoryAdapter = new OptionTypeCategoryAdapter(new List<VehicleOptionTypeCategory>(), Resource.Layout.item_option_type_category);
            _rvOptionTypeCategory.SetAdapter(_categoryAdapter);

            // A valuer who opened the appraisal from pending gets a read-only page. showItem is
            // true for a salesperson-only user, or for anyone who has not yet taken part in this
            // appraisal, unless the page is read-only.
            var isReadOnly = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;
            var showItem = (AppInstance.CurrentUser.IsSalespersonOnly || !AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username)) && !isReadOnly;

            // The adapter receives the negation of showItem, and OnResume uses the same flag to
            // decide whether to attach the edit handlers.
            _adapter = new OptionDetailListAdapter(new List<VehicleOptionTypeCategory>(), Resource.Layout.item_option_detail, !showItem)
            {
                CurrencySymbol= AppStorage.GetValue("StorageKeySettingCurrencySymbol")
            };
            _rvOptionDetailList.SetAdapter(_adapter);

            _txtPrice.Text = "";
        }

        public override async void OnStart()
        {
            base.OnStart();

            // Local copies are read before anything is bound; the server responses fill these
            // lists when they are null or empty.
            _optionTypeCategoryList = await DatabaseStorage.GetAll<VehicleOptionTypeCategory>();
            _optionTypeList = await DatabaseStorage.GetAll<VehicleOptionType>();

            // Categories must be bound first, because SyncThenBindOptions reads the category
            // adapter's DataSource and its selection flags.
            SyncThenBindCategories();
            SyncThenBindOptions();

            RefreshTotalCost();
            // Runs after the local bind, so stored data is already on screen while fresh data is
            // fetched.
            await _optionSB.RequestOptionTypeData();
        }

        private void SyncThenBindCategories()
        {
            var syncedCategoryList = _optionSB.SyncOptionTypeCategory(_optionTypeCategoryList, _optionTypeList);
            // A null or empty sync result leaves the categories already shown untouched.
            if (syncedCategoryList == null || syncedCategoryList.Count == 0)
            {
                return;
            }
            _categoryAdapter.DataSource.Clear();

            int allCategoryId = _optionSB.GetAllCategoryItemId();
            var hasAllCategoryItem = syncedCategoryList.Any(category => category.Id == allCategoryId);
            // The All item is added at index 0 only when the synced list does not already contain
            // an item with its id.
            if (!hasAllCategoryItem)
            {
                _categoryAdapter.DataSource.Add(_optionSB.CreateAllCategoryItem(Resources.GetString(Resource.String.item_category_all)));
            }

            _categoryAdapter.DataSource.AddRange(syncedCategoryList);
            _categoryAdapter.NotifyDataSetChanged();
            UpdateCheckStatusOfAllCategoryItem();
        }

        private void UpdateCheckStatusOfAllCategoryItem()
        {
            int allCategoryId = _optionSB.GetAllCategoryItemId();

            var allCategoryItem = _categoryAdapter.DataSource.Find(c => c.Id == allCategoryId);
            // All() over no categories is true, so when the All item is the only item it is shown
            // as selected. Example: A selected and B not gives false; once B is selected, the
            // result becomes true.
            var isCategoryAllSelected = _categoryAdapter.DataSource.Where(c => c.Id != allCategoryId).All(c => c.IsSelected);
            allCategoryItem.IsSelected = isCategoryAllSelected;

            // Refreshes position 0, where SyncThenBindCategories and the All-click path insert the
            // All item.
            _categoryAdapter.NotifyItemChanged(0);
        }

        private void SyncThenBindOptions()
        {
            // Runs before BindOptionList, which rebinds to
            // AppraisalInstance.SelectedOptionCategoryList, so the sync over the current category
            // flags comes first.
            _optionSB.SyncSelectedCategories(_categoryAdapter.DataSource, _optionTypeList);
            BindOptionList();
        }

        private void BindOptionList()
        {
            // Replaces the adapter's data with the appraisal's selected category list and redraws
            // all rows.
            _adapter.DataSource = AppraisalInstance.Instance.SelectedOptionCategoryList;
            _adapter.NotifyDataSetChanged();
        }

        private void RefreshTotalCost()
        {
            // UpdateTotalOptionCost returns the total shown here, formatted with the currency
            // symbol from app storage.
            var total = AppraisalInstance.Instance.UpdateTotalOptionCost();
            _txtPrice.Text = total.ToCurrency(AppStorage.GetValue("StorageKeySettingCurrencySymbol"));
        }

        public override void OnResume()
        {
            base.OnResume();
            // Added here and removed in OnPause, so each resume-pause cycle leaves one
            // subscription.
            _btnNext.Click += BtnNextClick;

            var isReadOnly = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;
            var showItem = (AppInstance.CurrentUser.IsSalespersonOnly || !AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username)) && !isReadOnly;

            // Category and option handlers are attached only when showItem is false; otherwise no
            // category or option event reaches this fragment.
            if (!showItem)
            {
                _categoryAdapter.ItemClicked += OptionTypeCategoryItemClicked;
                _adapter.OnCheckChange += OptionAdapter_OnCheckChange;
                _adapter.OnAddPrice += OptionAdapter_OnAddPrice;
                // Add and edit share one handler, and both open the same price dialog.
                _adapter.OnEditPrice += OptionAdapter_OnAddPrice;
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            _btnNext.Click -= BtnNextClick;
            // Removed unconditionally, which is fine because removing a C# event handler that was
            // never added does nothing.
            _categoryAdapter.ItemClicked -= OptionTypeCategoryItemClicked;
            _adapter.OnCheckChange -= OptionAdapter_OnCheckChange;
            _adapter.OnAddPrice -= OptionAdapter_OnAddPrice;
            _adapter.OnEditPrice -= OptionAdapter_OnAddPrice;
        }

        private void OptionTypeCategoryItemClicked(object sender, ItemClickEventArgs<VehicleOptionTypeCategory> e)
        {
            var category = _categoryAdapter.DataSource[e.Position];
            if (category.Id == _optionSB.GetAllCategoryItemId())
            {
                // The All item's own flag decides the direction: if it is selected, everything is
                // cleared; if not, everything is selected.
                var isCategoryAllSelected = category.IsSelected;
                if (isCategoryAllSelected)
                {
                    foreach (var item in _categoryAdapter.DataSource)
                    {
                        item.IsSelected = false;
                    }

                    // Clearing rebuilds the list from the stored lists and prepends a new All
                    // item. When the sync yields no categories, the adapter keeps that result and
                    // no All item is added.
                    _categoryAdapter.DataSource = _optionSB.SyncOptionTypeCategory(_optionTypeCategoryList, _optionTypeList);
                    if (_categoryAdapter.DataSource?.Count > 0)
                    {
                        _categoryAdapter.DataSource.Insert(0, _optionSB.CreateAllCategoryItem(Resources.GetString(Resource.String.item_category_all)));
                        _categoryAdapter.NotifyItemRangeChanged(0, _categoryAdapter.DataSource.Count);
                    }
                    else
                    {
                        _categoryAdapter.NotifyDataSetChanged();
                    }
                }
                else
                {
                    foreach (var item in _categoryAdapter.DataSource)
                    {
                        item.IsSelected = true;
                    }

                    _categoryAdapter.NotifyItemRangeChanged(0, _categoryAdapter.DataSource.Count);
                }
            }
            else
            {
                // A category is toggled only when AppraisalInstance reports no option selected in
                // it, so a category with chosen options keeps its state.
                if (!AppraisalInstance.Instance.HasOptionSelected(e.Data))
                {
                    e.Data.IsSelected = !e.Data.IsSelected;
                    _categoryAdapter.NotifyItemChanged(e.Position);
                }

                // Runs even when the toggle was refused, keeping the All item in step with the
                // other flags.
                UpdateCheckStatusOfAllCategoryItem();
            }

            // Every path ends by rebuilding the option list from the new category selection.
            SyncThenBindOptions();
        }

        private void OptionAdapter_OnCheckChange(VehicleOptionType optionType)
        {
            _optionSB.SyncAppraisalOptions();

            RefreshTotalCost();
        }

        private void OptionAdapter_OnAddPrice(VehicleOptionType optionType)
        {
            if (optionType == null)
            {
                return;
            }

            // Guards against stacking a second OptionDialog when a price button is pressed twice.
            if (!CheckVisibleDiaglog(dialog, "OptionDialog"))
            {
                dialog = AppDialogFragment.InitOptionFragment(optionType);
                // The fragment is the button listener, so the dialog's buttons reach OnClick
                // below.
                dialog.SetOnButtonClickListener(this);
                dialog.CurrencySymbol = AppStorage.GetValue("StorageKeySettingCurrencySymbol");
                dialog.Show(ChildFragmentManager, "OptionDialog");
            }
        }

        private void BtnNextClick(object sender, EventArgs e)
        {
            Navigator.Navigate(InitScreen(ScreenType.OptionPackageList), true);
        }

        public override void OnClick(IDialogInterface dialog, int which)
        {
            base.OnClick(dialog, which);
            // Only a positive button on an OptionDialog updates the page, in this order: rebind
            // the list, sync the options, refresh the total.
            if (which == (int)DialogButtonType.Positive && dialog is OptionDialog)
            {
                BindOptionList();
                _optionSB.SyncAppraisalOptions();
                RefreshTotalCost();
            }
        }

        protected async override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case "ServiceOptionTypeCatetoryListTag":
                    var vehicleOptionTypeCategoryResponseObject = e.ResponseObject as VehicleOptionTypeCategoryResponseObject;

                    // The null-conditional chain turns a wrong response type or a missing list
                    // into a count of 0, so nothing is stored or bound.
                    var vehicleOptionTypeCategoryCount = vehicleOptionTypeCategoryResponseObject?.VehicleOptionTypeCategoryList?.Count ?? 0;

                    if (vehicleOptionTypeCategoryCount > 0)
                    {
                        DatabaseStorage.Populate(vehicleOptionTypeCategoryResponseObject.VehicleOptionTypeCategoryList);
                        // Non-empty server data is always saved, but it replaces what is on screen
                        // only when nothing was loaded locally; otherwise the next OnStart reads
                        // it from storage.
                        if (_optionTypeCategoryList == null || _optionTypeCategoryList.Count == 0)
                        {
                            _optionTypeCategoryList = vehicleOptionTypeCategoryResponseObject.VehicleOptionTypeCategoryList;
                            SyncThenBindCategories();
                            SyncThenBindOptions();
                        }
                    }
                    break;

                case "ServiceOptionTypeListTag":
                    var vehicleOptionTypeResponseObject = e.ResponseObject as VehicleOptionTypeResponseObject;

                    var vehicleOptionTypeCount = vehicleOptionTypeResponseObject?.VehicleOptionTypeList?.Count ?? 0;

                    if (vehicleOptionTypeCount > 0)
                    {
                        DatabaseStorage.Populate(vehicleOptionTypeResponseObject.VehicleOptionTypeList);
                        // Same rule as for categories: only an empty local list is replaced, and
                        // both lists are rebound because categories are synced against option
                        // types.
                        if (_optionTypeList == null || _optionTypeList.Count == 0)
                        {
                            _optionTypeList = vehicleOptionTypeResponseObject.VehicleOptionTypeList;
                            SyncThenBindCategories();
                            SyncThenBindOptions();
                        }
                    }
                    break;

                case "ServiceGetUpdatedAppraisalsTag":
                    var appraisalResponseObject = e.ResponseObject as AppraisalResponseObject;

                    if (appraisalResponseObject?.Appraisal != null)
                    {
                        // After the appraisal is reinitialised, both lists are reloaded from
                        // storage and everything is rebound.
                        AppraisalInstance.Instance.Init(appraisalResponseObject.Appraisal);

                        var result = await DatabaseStorage.GetAll<VehicleOptionTypeCategory>();
                        _optionTypeCategoryList = result;

                        var result2 = await DatabaseStorage.GetAll<VehicleOptionType>();
                        _optionTypeList = result2;

                        SyncThenBindCategories();
                        SyncThenBindOptions();
                    }

                    // The progress dialog is dismissed even when the response carries no
                    // appraisal.
                    DismissProgressDialog();
                    break;

                default:
                    // Tags not handled here fall through to the base fragment.
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }
    }
}
