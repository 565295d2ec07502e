/*
 * Drives the option settings screen. It loads option categories and then option types from the
 * service, or from the local database if a call fails or returns nothing. It merges the two lists,
 * shows them in a nested list, and saves the whole category list back. Options are created and
 * edited in a dialog. The service result handlers and the dialog button handler share
 * _receivedSuccessResult and _settingOptionDialog to decide when the dialog closes. A JSON
 * snapshot taken at load time lets HasChanges tell whether any option's status changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using FFImageLoading.Views;
using VehicleAppraisal.Share;
using System.Linq.Expressions;
using VehicleAppraisal.Share.Localization;
using Android.Preferences;
using Newtonsoft.Json;
using FFImageLoading;
using VehicleAppraisal.Android.Screens.Setting.Option;
using VehicleAppraisal.Android.Implementations.UIComponents.Dialog;

namespace VehicleAppraisal.Android
{
	public class SettingOptionFragment : BaseSettingsFragment
    {
        AndroidRecyclerView _rvOption;
        SettingOptionAdapter _adapter;
        List<VehicleOptionTypeCategory> _categoryList;
        Button _btnAdd;
        List<VehicleOptionType> _optionList;
        /// <summary>
        /// Holds the JSON of option Ids and StatusIds taken when options were last loaded.
        /// HasChanges compares the current state against it.
        /// </summary>
        string _existingOptionSettingsSnapshot;
        SettingOptionDialog _settingOptionDialog;
        /// <summary>
        /// Cleared each time the dialog opens and set once a create or update call succeeds. It
        /// lets OnClick dismiss the dialog only after the server has accepted the change.
        /// </summary>
        bool _receivedSuccessResult;

        protected override int FragmentLayoutResId =>
            Resource.Layout.settings_option_list;

        protected override void BindControls(View rootView)
        {
            _btnAdd = rootView.FindViewById<Button>(Resource.Id.setting_option_add_button);
            _rvOption = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.setting_option_list);

            var lblTitle = rootView.FindViewById<AndroidTextView>(Resource.Id.setting_option_title);
            lblTitle.Text = StringResources.TitleSettingsOption;

            // Tablets show categories in a two-column grid, and phones in a single vertical list.
            if (CompatibilityUtil.IsTablet(Context))
            {
                _rvOption.SpanCount = 2;
                _rvOption.LayoutType = RecyclerViewType.Grid;
            }
            else
            {
                _rvOption.LayoutType = RecyclerViewType.ListVertical;
            }
            _btnAdd.Text = StringResources.ButtonAddOption;
        }

        protected override async void InitializeFragment()
        {
            base.InitializeFragment();

            Toolbar.ReloadToolbar(ScreenType.SettingsOption, false);
            // The edit callback is set before the adapter is attached, so every row holder it
            // creates gets it. The list starts empty until the service responses arrive.
            _adapter = new SettingOptionAdapter(new List<VehicleOptionTypeCategory>(), Resource.Layout.settings_option_item) { OnOptionEdit = OnEdit };
            _rvOption.SetAdapter(_adapter);

            // Starts the load chain. The category response below requests option types, and the
            // option type response fills the list.
            await ra.RequestVehicleOptionCategory();
        }

        protected override async Task SaveSettings()
        {
            // The full category list, with its merged options, is sent in one call. The progress
            // dialog is then closed and the result dialog shown.
            await ra.UpdateVehicleOptionList(_categoryList);
            DismissProgressDialog();
            ShowSettingDialog(true);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Subscribing here and unsubscribing in OnPause keeps the handler attached exactly
            // once, however often the screen resumes.
            _btnAdd.Click += BtnAddClick;
        }

        public override void OnPause()
        {
            base.OnPause();
            _btnAdd.Click -= BtnAddClick;
        }

        void BtnAddClick(object sender, EventArgs e)
        {
            _receivedSuccessResult = false;
            var optionSettingsFragment = AppDialogFragment.InitSettingOptionFragment(null);
            // The dialog shows prices with the currency symbol kept in app storage. A null option
            // means a new option is being created.
            optionSettingsFragment.CurrencySymbol = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
            ShowDialogFragment(optionSettingsFragment, "SettingOptionDialog");
        }

        void OnEdit(VehicleOptionType option)
        {
            _receivedSuccessResult = false;
            var optionSettingsFragment = AppDialogFragment.InitSettingOptionFragment(option);
            optionSettingsFragment.CurrencySymbol = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
            ShowDialogFragment(optionSettingsFragment, "SettingOptionDialog");
        }

        protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var tag = e.Tag;
            switch (tag)
            {
                case "ServiceOptionTypeCatetoryListTag":
                    var responseObject = e.ResponseObject as VehicleOptionTypeCategoryResponseObject;
                    // A null response or list makes the lifted comparison false. For example, a
                    // null VehicleOptionTypeCategoryList takes the else branch and reads cached
                    // categories.
                    if (responseObject?.VehicleOptionTypeCategoryList?.Count > 0)
                    {
                        _categoryList = responseObject.VehicleOptionTypeCategoryList;
                        // A non-empty server list replaces the local cache wholesale, so later
                        // offline loads see the same data.
                        await DatabaseStorage.DeleteAll<VehicleOptionTypeCategory>();
                        await DatabaseStorage.InsertAll(_categoryList);
                    }
                    else
                    {
                        _categoryList = await DatabaseStorage.GetAll<VehicleOptionTypeCategory>();
                    }
                    // Option types are requested only after _categoryList is set, because the
                    // option type handler merges into it.
                    await ra.RequestVehicleOptionType();
                    break;
                case "ServiceOptionTypeListTag":
                    var response = e.ResponseObject as VehicleOptionTypeResponseObject;
                    _optionList = new List<VehicleOptionType>();
                    if (response?.VehicleOptionTypeList?.Count > 0)
                    {
                        _optionList.AddRange(response.VehicleOptionTypeList);
                        await DatabaseStorage.DeleteAll<VehicleOptionType>();
                        await DatabaseStorage.InsertAll(_optionList);
                    }
                    else
                    {
                        _optionList = await DatabaseStorage.GetAll<VehicleOptionType>();
                    }

                    // This merge is where options are attached to their categories. LoadOptions
                    // then shows the result and takes the baseline snapshot.
                    _categoryList = ra.CombineOptionList(_categoryList, _optionList);
                    DismissProgressDialog();
                    LoadOptions();
                    break;
                case "ServiceVehicleOptionTypeCreateTag":
                    var response2 = e.ResponseObject as VehicleOptionCreateResponseObject;
                    if(response2?.VehicleOption != null)
                    {
                        _receivedSuccessResult = true;
                        // Closes the dialog here because the server confirmed the create. OnClick
                        // alone does not close it before this result arrives.
                        _settingOptionDialog?.Dismiss();

                        await DatabaseStorage.Insert(response2.VehicleOption);

                        // The new option is added to the category row it names and to _optionList.
                        // Only that category's row is redrawn. It also appears in later snapshots,
                        // so HasChanges reports it.
                        var optionCategory = _adapter.DataSource.Find(obj => obj.Id == response2.VehicleOption.VehicleOptionTypeCategoryId);
                        optionCategory?.OptionTypeList.Add(response2.VehicleOption);
                        _optionList.Add(response2.VehicleOption);
                        _adapter.NotifyItemChanged(_adapter.DataSource.IndexOf(optionCategory));
                    }
                    DismissProgressDialog();
                    break;
                case "ServiceVehicleOptionTypeUpdateTag":
                    if (e.ResponseObject.IsSuccess)
                    {
                        _receivedSuccessResult = true;
                        _settingOptionDialog?.Dismiss();
                    }
                    DismissProgressDialog();
                    break;

                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Load failures fall back to the local database and keep the same chain. Create and update
        /// failures show the server's error and leave the dialog open.
        /// </summary>
        protected override async void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var tag = e.Tag;
            switch (tag)
            {
                case "ServiceOptionTypeCatetoryListTag":
                    _categoryList = await DatabaseStorage.GetAll<VehicleOptionTypeCategory>();
                    await ra.RequestVehicleOptionType();
                    break;
                case "ServiceOptionTypeListTag":
                    var optionList = await DatabaseStorage.GetAll<VehicleOptionType>();
                    _optionList = optionList;
                    // Here _categoryList is whatever the category step left, from the server or
                    // the cache, before options are merged in.
                    _categoryList = ra.CombineOptionList(_categoryList, _optionList);

                    DismissProgressDialog();
                    LoadOptions();
                    break;
                case "ServiceVehicleOptionTypeCreateTag":
                case "ServiceVehicleOptionTypeUpdateTag":
                    var response = e.ResponseObject as ErrorResponseObject;
                    ShowErrorResponse(response);
                    break;

                default:
                    base.OnResponseFailed(sender, e);
                    break;
            }
        }

        void LoadOptions()
        {
            // A null or empty list leaves the adapter and the snapshot untouched, so the previous
            // content and baseline stay.
            if (_categoryList != null && _categoryList.Count > 0)
            {
                _adapter.DataSource.Clear();
                _adapter.DataSource.AddRange(_categoryList);
                _adapter.NotifyDataSetChanged();

                // The baseline is taken from the adapter's data right after loading. Later status
                // toggles change the same objects and so show up as differences.
                _existingOptionSettingsSnapshot = GetOptionTypesSnapshot();
            }
        }

        string GetOptionTypesSnapshot()
        {
            // Sorting by Id makes the JSON independent of category and row order. Only Id and
            // StatusId are included, so a description or price edit alone does not change the
            // snapshot.
            var optionTypes = _adapter.DataSource.SelectMany(category => category.OptionTypeList).OrderBy(optionType => optionType.Id).Select(optionType => new
            {
                Id = optionType.Id,
                StatusId = optionType.StatusId,
            });
            return JsonConvert.SerializeObject(optionTypes);
        }

        public override void OnClick(IDialogInterface dialog, int which)
        {
            // Set for every dialog click. It is null when the clicked dialog is not a
            // SettingOptionDialog, and the response handlers then find no dialog to dismiss.
            _settingOptionDialog = dialog as SettingOptionDialog;
            if (_settingOptionDialog is SettingOptionDialog &&  which == (int)DialogButtonType.Positive)
            {
                // An Id above zero marks an existing option. Its edited fields are copied into the
                // matching entry of _optionList, and the row of its category is redrawn.
                if (_settingOptionDialog.Option?.Id > 0)
                {
                    var option = _optionList.Find(obj => obj.Id == _settingOptionDialog.Option.Id);
                    if (option != null)
                    {
                        option.IsEdit = _settingOptionDialog.Option.IsEdit;
                        option.Description = _settingOptionDialog.Option.Description;
                        option.DefaultPrice = _settingOptionDialog.Option.DefaultPrice;
                        _adapter.NotifyItemChanged(_adapter.DataSource.FindIndex(category => category.Id == option.VehicleOptionTypeCategoryId));
                    }
                }

                // If the server has already confirmed, the dialog closes now. Otherwise the create
                // or update handler closes it when the result arrives.
                if (_receivedSuccessResult)
                    _settingOptionDialog.Dismiss();
            }

            // The base handler runs for every button and dialog, after the option handling above.
            base.OnClick(dialog, which);
        }

        protected override bool HasChanges()
        {
            // Reports a change when the current Id and StatusId JSON differs from the load-time
            // baseline. For example, toggling option 3 off changes its StatusId in the string.
            string optionSettingsSnapshot = GetOptionTypesSnapshot();
            return (optionSettingsSnapshot != _existingOptionSettingsSnapshot);
        }
    }
}
