/*
 * Settings screen that lists vehicle inclusions, each of which can be toggled active or inactive,
 * edited, or added through a dialog. Initialization wires the adapter callbacks and requests the
 * list. The response handlers fill it from the service or the database and record a snapshot of
 * ids and statuses. Add and update results arrive through the same handlers, where a success sets
 * a flag and dismisses the dialog; the dialog's button handler also checks that flag. HasChanges
 * compares the current snapshot with the recorded one, and SaveSettings sends the whole list.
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
using Newtonsoft.Json;
using VehicleAppraisal.Android.Implementations.UIComponents.Dialog;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using VehicleInclusionStatus = VehicleAppraisal.Share.StatusInt;

namespace VehicleAppraisal.Android
{
    public class SettingInclusionFragment : BaseSettingsFragment
    {
        #region Local variables
        Button _btnAdd;
        AndroidRecyclerView _rvInclusion;
        SettingInclusionAdapter _adapter;
        /// <summary>
        /// Separate from the adapter's DataSource but holding the same item objects, so edits to an
        /// item show in both while additions must be made to each.
        /// </summary>
        List<VehicleInclusion> _inclusionList;
        string _existingInclusionSettings;
        SettingInclusionDialog _settingInclusionDialog;
        /// <summary>
        /// Reset to false whenever the add or edit dialog opens and set true only by a successful
        /// add or update response; OnClick dismisses the dialog only when it is true.
        /// </summary>
        bool _receivedSuccessResult;
        #endregion

        #region Base Method Overrides
        protected override int FragmentLayoutResId => Resource.Layout.fragment_setting_inclusions;

        protected override void BindControls(View rootView)
        {
            _btnAdd = rootView.FindViewById<Button>(Resource.Id.btnAdd);
            _rvInclusion = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvInclusion);
            // Tablets get a three-column grid, other devices a vertical list.
            if (CompatibilityUtil.IsTablet(Context))
            {
                _rvInclusion.SpanCount = 3;
                _rvInclusion.LayoutType = RecyclerViewType.Grid;
            }
            else
            {
                _rvInclusion.LayoutType = RecyclerViewType.ListVertical;
            }

            _btnAdd.Text = StringResources.ButtonAddInclusion;

            AndroidTextView tvTitle = rootView.FindViewById<AndroidTextView>(Resource.Id.tvTitle);
            tvTitle.Text = StringResources.TitleSettingsInclusion;
        }

        protected override async void InitializeFragment()
        {
            base.InitializeFragment();
            Toolbar.ReloadToolbar(ScreenType.SettingsInclusions, false);

            // Callbacks are set in the initializer, before SetAdapter, so every holder the adapter
            // creates receives them.
            _adapter = new SettingInclusionAdapter(
                new List<VehicleInclusion>(), Resource.Layout.row_setting_inclusion_grid)
                { OnCheckChanged = OnCheckChanged, OnEditClick = OnEdit };
            _rvInclusion.SetAdapter(_adapter);

            // Load the Inclusions
            await AppManager.RequestVehicleInclusions();
        }

        public override void OnResume()
        {
            base.OnResume();
            _btnAdd.Click += BtnAddClick;
        }

        public override void OnPause()
        {
            base.OnPause();
            _btnAdd.Click -= BtnAddClick;
        }

        protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case "ServiceVehicleInclusionTag":
                    VehicleInclusionListResponseObject response = e.ResponseObject as VehicleInclusionListResponseObject;
                    // A non-empty server list replaces every stored row; a null or empty one falls
                    // back to the database copy.
                    if ((response?.InclusionList?.Count ?? 0) > 0)
                    {
                        _inclusionList = response.InclusionList;
                        await DatabaseStorage.DeleteAll<VehicleInclusion>();
                        await DatabaseStorage.InsertAll(_inclusionList);
                    }
                    else
                    {
                        // Load Inclusions
                        _inclusionList = await DatabaseStorage.GetAll<VehicleInclusion>();
                    }

                    DismissProgressDialog();
                    LoadInclusions();
                    break;
                case "ServiceVehicleInclusionAddTag":
                    VehicleInclusionResponseObject addedInclusion =
                        e.ResponseObject as VehicleInclusionResponseObject;
                    // A response without an inclusion leaves the dialog open and the flag false.
                    // On success the new item is stored, appended to both lists, and only the new
                    // last row is notified.
                    if (addedInclusion?.Inclusion != null)
                    {
                        _receivedSuccessResult = true;
                        _settingInclusionDialog?.Dismiss();
                        await DatabaseStorage.Insert(addedInclusion.Inclusion);
                        _inclusionList.Add(addedInclusion.Inclusion);
                        _adapter.DataSource.Add(addedInclusion.Inclusion);
                        _adapter.NotifyItemInserted(_adapter.DataSource.Count - 1);
                    }

                    DismissProgressDialog();
                    break;
                case "ServiceVehicleInclusionUpdateTag":
                    // Item fields are copied from the dialog in OnClick; this only dismisses the
                    // dialog and redraws the rows.
                    if (e.ResponseObject.IsSuccess)
                    {
                        _receivedSuccessResult = true;
                        _settingInclusionDialog?.Dismiss();
                        _adapter.NotifyDataSetChanged();
                    }

                    DismissProgressDialog();
                    break;
                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        protected override async void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case "ServiceVehicleInclusionTag":
                    _inclusionList = await DatabaseStorage.GetAll<VehicleInclusion>();
                    DismissProgressDialog();
                    LoadInclusions();
                    break;
                case "ServiceVehicleInclusionAddTag":
                case "ServiceVehicleInclusionUpdateTag":
                    // The flag stays false here, so the dialog remains open for another attempt.
                    ErrorResponseObject exception = e.ResponseObject as ErrorResponseObject;
                    ShowErrorResponse(exception);
                    break;
                default:
                    base.OnResponseFailed(sender, e);
                    break;
            }
        }
        #endregion

        #region Local Methos
        /// <summary>
        /// Loads the inclusions.
        /// </summary>
        void LoadInclusions()
        {
            // The snapshot is taken only for a non-empty list; otherwise it stays null and
            // HasChanges returns true, because an empty adapter serializes to "[]", which differs
            // from null.
            if (_inclusionList != null && _inclusionList.Count > 0)
            {
                _adapter.DataSource.Clear();
                _adapter.DataSource.AddRange(_inclusionList);
                _adapter.NotifyDataSetChanged();
                _existingInclusionSettings = GetInclusionsSnapshot();
            }
        }

        /// <summary>
        /// Only Id and Status are compared, so description or price edits do not count as changes
        /// while toggles do; toggling an item twice restores the original snapshot.
        /// </summary>
        string GetInclusionsSnapshot()
        {
            var inclusions = from inclusion in _adapter.DataSource
                             select new
                             {
                                 inclusion.Id,
                                 inclusion.Status
                             };

            return JsonConvert.SerializeObject(inclusions);
        }

        protected override async Task SaveSettings()
        {
            // Sends the whole list, including each item's IsEdit flag; the snapshot is not
            // refreshed afterwards.
            await AppManager.UpdateVehicleInclusionList(_inclusionList);
            DismissProgressDialog();
            ShowSettingDialog(true);
        }

        void BtnAddClick(object sender, EventArgs e)
        {
            _receivedSuccessResult = false;
            AppDialogFragment inclusionDialog = 
                AppDialogFragment.InitSettingInclusionFragment(null);
            inclusionDialog.CurrencySymbol =
                AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
            ShowDialogFragment(inclusionDialog, "SettingInclusionDialog");
        }

        void OnEdit(VehicleInclusion vehicleInclusion)
        {
            _receivedSuccessResult = false;
            AppDialogFragment inclusionDialog =
                AppDialogFragment.InitSettingInclusionFragment(vehicleInclusion);
            inclusionDialog.CurrencySymbol =
                AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
            ShowDialogFragment(inclusionDialog, "SettingInclusionDialog");
        }

        /// <summary>
        /// Flips Active to Inactive; any other status, not just Inactive, becomes Active. All rows
        /// are redrawn so the radio buttons match the new status.
        /// </summary>
        void OnCheckChanged(VehicleInclusion inclusion)
        {
            inclusion.IsEdit = true;
            if (inclusion.Status == (int)VehicleInclusionStatus.Active)
            {
                inclusion.Status = (int)VehicleInclusionStatus.Inactive;
            }
            else
            {
                inclusion.Status = (int)VehicleInclusionStatus.Active;
            }

            _adapter.NotifyDataSetChanged();
        }

        public override void OnClick(IDialogInterface dialog, int which)
        {
            // Remembered here so later add or update responses can dismiss it; before the first
            // click it is null and those calls do nothing.
            _settingInclusionDialog = dialog as SettingInclusionDialog;
            if (_settingInclusionDialog != null)
            {
                if (which == (int)DialogButtonType.Positive)
                {
                    // Update the list item object
                    if ((_settingInclusionDialog.Inclusion?.Id ?? 0) > 0)
                    {
                        VehicleInclusion inclusion =
                           _inclusionList.Find(obj => obj.Id == _settingInclusionDialog.Inclusion.Id);
                        inclusion.IsEdit = _settingInclusionDialog.Inclusion.IsEdit;
                        inclusion.Description = _settingInclusionDialog.Inclusion.Description;
                        inclusion.DefaultPrice = _settingInclusionDialog.Inclusion.DefaultPrice;
                        // Redraws just the row at that item's index in _inclusionList, which
                        // matches the adapter order because both lists are filled the same way.
                        _adapter.NotifyItemChanged(_inclusionList.IndexOf(inclusion));
                    }

                    // Dismiss the dialog if not in the error state
                    if (_receivedSuccessResult)
                    {
                        _settingInclusionDialog.Dismiss();
                    }
                }
            }

            // Runs for every dialog and button, including ones this override ignores.
            base.OnClick(dialog, which);
        }

        protected override bool HasChanges()
        {
            // Compared as strings; see GetInclusionsSnapshot for which fields count.
            string currentInclusionSettings = GetInclusionsSnapshot();
            return currentInclusionSettings != _existingInclusionSettings;
        }
        #endregion
    }
}
