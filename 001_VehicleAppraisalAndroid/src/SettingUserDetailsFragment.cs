/*
 * Shows one user's details and lets the user edit them. InitFragment stores the user, and
 * InitializeFragment loads the stored locations, then LoadUser, which copies the user into
 * _oldUser and fills the labels. The edit button opens the user dialog, and its positive button
 * calls EditUser. A "ServiceUserUpdateTag" success closes the dialog and reloads the labels from
 * User. Any failed reply copies _oldUser back into User, so User returns to the values cached by
 * the last LoadUser.
 */
using System;
using System.Collections.Generic;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using VehicleAppraisal.Android.Implementations.UIComponents.Dialog;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class SettingUserDetailsFragment : BaseSettingsFragment
    {
        #region Controls

        private AndroidTextView _tvName;
        private AndroidTextView _tvNotification;
        private AndroidTextView _tvId;
        private AndroidTextView _tvPhoneNumber;
        private AndroidTextView _tvCommenceDate;
        private AndroidTextView _tvTerminationDate;
        private AndroidTextView _tvLocation;
        private AndroidTextView _tvDMSUserId;
        private AndroidTextView _tvRoles;
        private Button _btnEdit;
        /// <summary>
        /// Set on the positive click so that OnResponseSuccess can close the same dialog once the
        /// update reply arrives.
        /// </summary>
        private UserConfigDialog _userConfigDialog;
        private UserConfigShareBusiness _shareBusiness;

        #endregion

        #region Implementation

        protected override int FragmentLayoutResId => Resource.Layout.FragmentSettingUserDetail;

        public User User { get; set; }

        /// <summary>
        /// Snapshot of User taken in LoadUser; OnResponseFailed copies it back into User.
        /// </summary>
        private User _oldUser { get; set; }

        public List<Location> LocationList { get; set; }

        /// <summary>
        /// The user must be set here before the fragment is shown, since LoadUser reads it when the
        /// fragment initializes.
        /// </summary>
        public static SettingUserDetailsFragment InitFragment(User user)
        {
            var fragment = new SettingUserDetailsFragment();
            fragment.User = user;
            return fragment;
        }

        protected override void BindControls(View rootView)
        {
            _tvName = rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_name_value);
            _tvNotification = rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_allow_notification_value);
            _tvId = rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_email_value);
            _tvPhoneNumber = rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_phone_number_value);
            _tvCommenceDate = rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_commence_date_value);
            _tvTerminationDate = rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_termination_date_value);
            _tvLocation = rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_default_location_value);
            _tvDMSUserId = rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_dms_user_id_value);
            _tvRoles = rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_roles_value);
            _btnEdit = rootView.FindViewById<Button>(Resource.Id.button_edit);
            _btnEdit.Text = StringResources.ButtonEdit;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tv_title).Text = StringResources.TitleSettingsUserConfig;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_name_label).Text = StringResources.LabelName;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_allow_notification_label).Text = StringResources.LabelNotification;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_email_label).Text = StringResources.LabelId;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_phone_number_label).Text = StringResources.LabelPhoneNumber;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_commence_date_label).Text = StringResources.LabelCommenceDate;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_termination_date_label).Text = StringResources.LabelTerminationDate;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_default_location_label).Text = StringResources.LabelDefaultLocationId;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_dms_user_id_label).Text = StringResources.LabelDMSUserId;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tv_user_roles_label).Text = StringResources.LabelRoles;
        }

        protected override async void InitializeFragment()
        {
            base.InitializeFragment();
            Toolbar.ReloadToolbar(ScreenType.UserConfigDetail);
            _shareBusiness = new UserConfigShareBusiness(this);
            LocationList = await DatabaseStorage.GetAll<Location>();
            LoadUser();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Attached on resume and removed on pause, so the handler is not attached twice across
            // resume cycles.
            _btnEdit.Click += BtnEditClick;
        }

        public override void OnPause()
        {
            base.OnPause();
            _btnEdit.Click -= BtnEditClick;
        }

        private async void LoadUser()
        {
            // A fresh snapshot is made on each load; when User is null it stays empty and the
            // labels are left unchanged.
            _oldUser = new User();
            if (User != null)
            {
                CacheUser(User, _oldUser);
                // Locations come from the share business here, and the default location is matched
                // by LocationId; FirstOrDefault gives null when no location matches.
                var locationList = await _shareBusiness.GetLocationList();
                var locationById = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.ToList(locationList), e => e.LocationId == User.DefaultLocationId);
                _tvName.Text = User.FullName;
                _tvNotification.Text = User.AllowNotification ? StringResources.LabelNotificationOn : StringResources.LabelNotificationOff;
                _tvId.Text = User.Username;
                _tvPhoneNumber.Text = User.PhoneNumber;
                // Each date is shown as day, short month name and four-digit year, or as an empty
                // string when it has no value.
                _tvCommenceDate.Text = User.CommenceDate.HasValue ? User.CommenceDate.Value.ToString("dd MMM yyyy") : "";
                _tvTerminationDate.Text = User.TerminationDate.HasValue ? User.TerminationDate.Value.ToString("dd MMM yyyy") : "";
                // Shows the DMS location id and the name joined by " - ", so an id of 12 and the
                // name North give "12 - North"; it is empty when no location matched.
                _tvLocation.Text = locationById != null ? locationById.DMSLocationId + " - " + locationById.LocationName : "";
                _tvDMSUserId.Text = User.DmsUserId;
                // Cleared first so an empty or null role list leaves no text from an earlier load.
                _tvRoles.Text = string.Empty;
                if (User.Roles != null && User.Roles.Count > 0)
                {
                    // The roles are joined with a comma and a space, so two roles Admin and Buyer
                    // read "Admin, Buyer".
                    _tvRoles.Text = string.Join(", ", User.Roles);
                }
            }
        }

        private void BtnEditClick(object sender, System.EventArgs e)
        {
            // The same dialog tag as the add screen is used; the positive click then sends
            // EditUser instead of AddUser.
            AppDialogFragment fragment = AppDialogFragment.InitDialogFragment("SettingUserConfigDialog", "");
            ShowDialogFragment(fragment, "SettingUserConfigDialog");
        }

        public override async void OnClick(global::Android.Content.IDialogInterface dialog, int which)
        {
            base.OnClick(dialog, which);
            // A request is sent only for the positive button, and only when the dialog is a
            // UserConfigDialog; any other dialog is left to the base handler.
            if (which == (int)global::Android.Content.DialogButtonType.Positive)
            {
                _userConfigDialog = dialog as UserConfigDialog;
                if (_userConfigDialog is UserConfigDialog)
                {
                    await _shareBusiness.EditUser(_userConfigDialog.User, _userConfigDialog.Password, _userConfigDialog.ConfirmPassword);
                }
            }
        }

        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            string tag = e.Tag;
            if (tag == "ServiceUserUpdateTag")
            {
                DismissProgressDialog();
                var userResponseObject = e.ResponseObject as UserResponseObject;
                // Success needs a reply that carries a user; the dialog then closes, the setting
                // dialog is shown, and LoadUser refreshes the labels and the snapshot from User.
                if (userResponseObject?.User != null)
                {
                    _userConfigDialog.Dismiss();
                    ShowSettingDialog(true);
                    LoadUser();
                }
                else
                {
                    // The dialog stays open here, so the entries can be corrected and sent again.
                    ShowErrorDialog(StringResources.ErrorUpdateUserFailed);
                }
            }
            else
            {
                base.OnResponseSuccess(sender, e);
            }
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            ErrorResponseObject error = e.ResponseObject as ErrorResponseObject;
            ShowErrorResponse(error);
            // Runs for every failed reply, whatever its tag, before the tag decides which error
            // dialog follows.
            CacheUser(_oldUser, User);
            string tag = e.Tag;
            if (tag == "ServiceUserUpdateTag")
            {
                DismissProgressDialog();
                ShowErrorDialog(StringResources.ErrorUpdateUserFailed);
            }
            else
            {
                base.OnResponseFailed(sender, e);
            }
        }

        protected override bool HasChanges()
        {
            return false;
        }

        /// <summary>
        /// Copies every field the edit dialog sets, roles, location and the PPSR and pricing-guide
        /// choices included, so a rollback undoes the whole refused edit.
        /// </summary>
        private void CacheUser(User source, User des)
        {
            des.Email = source.Email;
            des.FullName = source.FullName;
            des.PhoneNumber = source.PhoneNumber;
            des.CommenceDate = source.CommenceDate;
            des.TerminationDate = source.TerminationDate;
            des.DmsUserId = source.DmsUserId;
            des.AllowNotification = source.AllowNotification;
            des.Roles = source.Roles;
            des.DefaultLocationId = source.DefaultLocationId;
            des.AllowPpsrSearch = source.AllowPpsrSearch;
            des.AllowViewPricingGuides = source.AllowViewPricingGuides;
        }

        #endregion
    }
}
