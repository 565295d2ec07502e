/*
 * Shows the supplier accounts as a list of User rows and lets the user add one. InitializeFragment
 * attaches an empty adapter and asks SupplierConfigShareBusiness for the list. Each service reply
 * comes back through OnResponseSuccess or OnResponseFailed, told apart by the
 * "ServiceAllSupplierTag" and "ServiceSupplierCreateTag" tags; other tags go to the base class.
 * The add button opens a dialog whose positive button calls AddSupplier, and a created supplier is
 * put at the top of the list. Tapping a row opens SettingSupplierDetailsFragment for that
 * supplier.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Android.Implementations.UIComponents.Dialog;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class SettingSupplierConfigFragment : BaseSettingsFragment
    {
        #region Controls

        private Button _btnAdd;
        private AndroidTextView _lblEmpty;
        private AndroidRecyclerView _rvSupplier;
        private SettingUserAdapter _adapter;
        /// <summary>
        /// Set on the positive click so that OnResponseSuccess can close the same dialog once the
        /// create reply arrives.
        /// </summary>
        private SupplierConfigDialog _supplierConfigDialog;
        private SupplierConfigShareBusiness _shareBusiness;

        #endregion

        #region Implementation

        protected override int FragmentLayoutResId => Resource.Layout.FragmentSettingSupplierConfig;

        protected override void BindControls(View rootView)
        {
            _btnAdd = rootView.FindViewById<Button>(Resource.Id.button_add);
            _lblEmpty = rootView.FindViewById<AndroidTextView>(Resource.Id.tv_label_empty);
            _rvSupplier = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.recycler_view);
            // Tablets lay the rows out in a two-column grid; phones get a single vertical list.
            if (CompatibilityUtil.IsTablet(Context))
            {
                _rvSupplier.SpanCount = 2;
                _rvSupplier.LayoutType = RecyclerViewType.Grid;
            }
            else
            {
                _rvSupplier.LayoutType = RecyclerViewType.ListVertical;
            }
            _btnAdd.Text = StringResources.ButtonAddSupplier;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tv_title).Text = StringResources.TitleSettingsSupplierConfig;
        }

        protected override async void InitializeFragment()
        {
            base.InitializeFragment();
            Toolbar.ReloadToolbar(ScreenType.SupplierConfig);
            // The share business is handed this fragment, and its service replies come back here
            // through the OnResponse overrides.
            _shareBusiness = new SupplierConfigShareBusiness(this);
            // The adapter starts with an empty list so the list reply can fill its DataSource in
            // place; supplier rows reuse the approver item layout.
            _adapter = new SettingUserAdapter(new List<User>(), Resource.Layout.ListItemApprover);
            _rvSupplier.SetAdapter(_adapter);
            // Stays hidden until a reply shows there are no suppliers or the request failed.
            _lblEmpty.Visibility = ViewStates.Gone;
            await _shareBusiness.RequestSupplierList();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Handlers are attached on resume and removed on pause, so they fire only while the
            // fragment is in front and are not attached twice across resume cycles.
            _adapter.ItemClicked += SupplierItemClicked;
            _btnAdd.Click += BtnAddClick;
        }

        public override void OnPause()
        {
            base.OnPause();
            _adapter.ItemClicked -= SupplierItemClicked;
            _btnAdd.Click -= BtnAddClick;
        }

        private void SupplierItemClicked(object sender, ItemClickEventArgs<User> e)
        {
            Navigator.Navigate(SettingSupplierDetailsFragment.InitFragment(e.Data), true);
        }

        private void BtnAddClick(object sender, System.EventArgs e)
        {
            // The tag names the dialog to build, and the same tag is used when showing it.
            AppDialogFragment fragment = AppDialogFragment.InitDialogFragment("SettingSupplierConfigDialog", "");
            ShowDialogFragment(fragment, "SettingSupplierConfigDialog");
        }

        public async override void OnClick(IDialogInterface dialog, int which)
        {
            base.OnClick(dialog, which);
            // A request is sent only for the positive button, and only when the dialog is a
            // SupplierConfigDialog; any other dialog is left to the base handler.
            if (which == (int)DialogButtonType.Positive)
            {
                _supplierConfigDialog = dialog as SupplierConfigDialog;
                if (_supplierConfigDialog is SupplierConfigDialog)
                {
                    await _shareBusiness.AddSupplier(_supplierConfigDialog.Supplier, _supplierConfigDialog.Password, _supplierConfigDialog.ConfirmPassword);
                }
            }
        }

        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            string tag = e.Tag;
            if (tag == "ServiceAllSupplierTag")
            {
                DismissProgressDialog();
                var response = e.ResponseObject as AllSupplierResponseObject;
                // A null reply or a null list shows the empty label; only a non-empty list
                // replaces the adapter's rows.
                if (response?.SupplierList is IEnumerable<User>)
                {
                    if (response.SupplierList.Count > 0)
                    {
                        _adapter.DataSource.Clear();
                        _adapter.DataSource.AddRange(response.SupplierList);
                        _adapter.NotifyDataSetChanged();
                    }
                    else
                    {
                        _lblEmpty.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    _lblEmpty.Visibility = ViewStates.Visible;
                }
            }
            else if (tag == "ServiceSupplierCreateTag")
            {
                DismissProgressDialog();
                User user = (e.ResponseObject as UserResponseObject)?.User;
                // When no user comes back, the dialog stays open and an error is shown, so the
                // entries can be corrected and sent again.
                if (user != null)
                {
                    _supplierConfigDialog.Dismiss();
                    // The new supplier goes to index 0 and only that row is announced, so the rest
                    // of the list is not rebound.
                    _adapter.DataSource.Insert(0, user);
                    _adapter.NotifyItemInserted(0);
                }
                else
                {
                    ShowErrorDialog(StringResources.ErrorAddSupplierFailed);
                }
            }
            else
            {
                base.OnResponseSuccess(sender, e);
            }
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            // Runs for every failed reply before the tag is checked; a reply that is not an
            // ErrorResponseObject reaches ShowErrorResponse as null.
            ErrorResponseObject error = e.ResponseObject as ErrorResponseObject;
            ShowErrorResponse(error);
            switch (e.Tag)
            {
                case "ServiceAllSupplierTag":
                    DismissProgressDialog();
                    _lblEmpty.Visibility = ViewStates.Visible;
                    break;
                case "ServiceSupplierCreateTag":
                    DismissProgressDialog();
                    ShowErrorDialog(StringResources.ErrorAddSupplierFailed);
                    break;
                default:
                    base.OnResponseFailed(sender, e);
                    break;
            }
        }

        protected override bool HasChanges()
        {
            return false;
        }
        #endregion
    }
}
