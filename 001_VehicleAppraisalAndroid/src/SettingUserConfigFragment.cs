/*
 * Shows the users as a list, lets the user add one, and filters inactive users in or out with a
 * switch. InitializeFragment attaches an empty adapter, loads the stored locations into
 * LocationList, then asks UserConfigShareBusiness for the list with the switch state. Replies come
 * back through OnResponseSuccess or OnResponseFailed, told apart by the "ServiceUserListTag" and
 * "ServiceUserCreateTag" tags; other tags go to the base class. Flipping the switch sends the list
 * request again, and the add dialog's positive button calls AddUser, whose result is put at the
 * top of the list.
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
    public class SettingUserConfigFragment : BaseSettingsFragment
    {
        #region Controls

        private Button _btnAdd;
        private AndroidTextView _lblEmpty;
        private AndroidRecyclerView _rvUser;
        private SettingUserAdapter _adapter;
        /// <summary>
        /// Set on the positive click so that OnResponseSuccess can close the same dialog once the
        /// create reply arrives.
        /// </summary>
        private UserConfigDialog _userConfigDialog;
        private Switch _switchInactiveUser;
        private View _vIncludeInactiveUserFrame;
        /// <summary>
        /// Holds the switch state between requests; it starts false, so the first list asks without
        /// inactive users.
        /// </summary>
        private bool _isCheckedSwitchInactiveUser = false;
        private UserConfigShareBusiness _shareBusiness;

        #endregion

        #region Implementation

        /// <summary>
        /// Filled from local storage before the first user request.
        /// </summary>
        public List<Location> LocationList { get; set; }

        protected override int FragmentLayoutResId => Resource.Layout.FragmentSettingUserConfig;

        protected override void BindControls(View rootView)
        {
            _btnAdd = rootView.FindViewById<Button>(Resource.Id.button_add);
            _lblEmpty = rootView.FindViewById<AndroidTextView>(Resource.Id.tv_label_empty);
            _rvUser = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.recycler_view);
            // Tablets lay the rows out in a two-column grid; phones get a single vertical list.
            if (CompatibilityUtil.IsTablet(Context))
            {
                _rvUser.SpanCount = 2;
                _rvUser.LayoutType = RecyclerViewType.Grid;
            }
            else
            {
                _rvUser.LayoutType = RecyclerViewType.ListVertical;
            }
            _btnAdd.Text = StringResources.ButtonAddUser;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tv_title).Text = StringResources.TitleSettingsUserConfig;
            _switchInactiveUser = rootView.FindViewById<Switch>(Resource.Id.sw_include_inactive_user);
            rootView.FindViewById<AndroidTextView>(Resource.Id.tv_include_inactive_user).Text = StringResources.LabelInactiveUser;
            _vIncludeInactiveUserFrame = rootView.FindViewById(Resource.Id.hr_switch_inactive_user);
        }

        protected override async void InitializeFragment()
        {
            base.InitializeFragment();
            Toolbar.ReloadToolbar(ScreenType.UserConfig);
            _shareBusiness = new UserConfigShareBusiness(this);
            // The adapter starts with an empty list so the list reply can fill its DataSource in
            // place; user rows reuse the approver item layout.
            _adapter = new SettingUserAdapter(new List<User>(), Resource.Layout.ListItemApprover);
            _rvUser.SetAdapter(_adapter);
            _lblEmpty.Visibility = ViewStates.Gone;
            _switchInactiveUser.Enabled = true;
            // The switch is set from the stored flag before its CheckedChange handler is attached
            // in OnResume.
            _switchInactiveUser.Checked = _isCheckedSwitchInactiveUser;
            _vIncludeInactiveUserFrame.Visibility = ViewStates.Visible;
            LocationList = await DatabaseStorage.GetAll<Location>();
            // Runs after the locations are loaded, so LocationList is filled before the list
            // request goes out.
            await _shareBusiness.RequestUserList(_isCheckedSwitchInactiveUser);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Handlers are attached on resume and removed on pause, so they fire only while the
            // fragment is in front and are not attached twice across resume cycles.
            _adapter.ItemClicked += UserItemClicked;
            _btnAdd.Click += BtnAddClick;
            _switchInactiveUser.CheckedChange += InactiveUserCheckedChange;
        }

        public override void OnPause()
        {
            base.OnPause();
            _adapter.ItemClicked -= UserItemClicked;
            _btnAdd.Click -= BtnAddClick;
            _switchInactiveUser.CheckedChange -= InactiveUserCheckedChange;
        }

        private void UserItemClicked(object sender, ItemClickEventArgs<User> e)
        {
            Navigator.Navigate(SettingUserDetailsFragment.InitFragment(e.Data), true);
        }

        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            string tag = e.Tag;
            if (tag == "ServiceUserListTag")
            {
                DismissProgressDialog();
                var response = e.ResponseObject as UserListResponseObject;
                // A null reply or a null list shows the empty label; only a non-empty list
                // replaces the adapter's rows.
                if (response?.UserList is IEnumerable<User>)
                {
                    if (response.UserList.Count > 0)
                    {
                        _adapter.DataSource.Clear();
                        _adapter.DataSource.AddRange(response.UserList);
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
            else if (tag == "ServiceUserCreateTag")
            {
                DismissProgressDialog();
                User user = (e.ResponseObject as UserResponseObject)?.User;
                // When no user comes back, the dialog stays open and an error is shown, so the
                // entries can be corrected and sent again.
                if (user != null)
                {
                    _userConfigDialog.Dismiss();
                    // The new user goes to index 0 and only that row is announced, so the rest of
                    // the list is not rebound.
                    _adapter.DataSource.Insert(0, user);
                    _adapter.NotifyItemInserted(0);
                }
                else
                {
                    ShowErrorDialog(StringResources.ErrorAddUserFailed);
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
                case "ServiceUserListTag":
                    DismissProgressDialog();
                    _lblEmpty.Visibility = ViewStates.Visible;
                    break;
                case "ServiceUserCreateTag":
                    DismissProgressDialog();
                    ShowErrorDialog(StringResources.ErrorAddUserFailed);
                    break;
                default:
                    base.OnResponseFailed(sender, e);
                    break;
            }
        }

        private void BtnAddClick(object sender, System.EventArgs e)
        {
            AppDialogFragment fragment = AppDialogFragment.InitDialogFragment("SettingUserConfigDialog", "");
            ShowDialogFragment(fragment, "SettingUserConfigDialog");
        }

        public async override void OnClick(IDialogInterface dialog, int which)
        {
            base.OnClick(dialog, which);
            // A request is sent only for the positive button, and only when the dialog is a
            // UserConfigDialog; any other dialog is left to the base handler.
            if (which == (int)DialogButtonType.Positive)
            {
                _userConfigDialog = dialog as UserConfigDialog;
                if (_userConfigDialog is UserConfigDialog)
                {
                    await _shareBusiness.AddUser(_userConfigDialog.User, _userConfigDialog.Password, _userConfigDialog.ConfirmPassword);
                }
            }
        }

        private async void InactiveUserCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // The flag is stored before the request so that later requests use the same choice;
            // the reply refills the list through OnResponseSuccess.
            _isCheckedSwitchInactiveUser = e.IsChecked;
            await _shareBusiness.RequestUserList(_isCheckedSwitchInactiveUser);
        }

        protected override bool HasChanges()
        {
            return false;
        }

        #endregion
    }
}
