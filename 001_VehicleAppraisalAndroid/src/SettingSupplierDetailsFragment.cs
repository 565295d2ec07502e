/*
 * Shows one supplier's details in settings and lets the user edit them through a dialog.
 * InitFragment supplies the User, BindControls fills the labels, and InitializeFragment loads the
 * values and takes a snapshot copy in _oldSupplier. A positive click in the edit dialog sends the
 * dialog's values through SupplierConfigShareBusiness. The service reply comes back through
 * OnResponseSuccess or OnResponseFailed. Success closes the dialog and redisplays the supplier,
 * while a failure copies the snapshot back into Supplier.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Android.Implementations.UIComponents.Dialog;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class SettingSupplierDetailsFragment : BaseSettingsFragment
    {
        #region Binding Controls

        AndroidTextView _tvName;
        AndroidTextView _tvNotification;
        AndroidTextView _tvId;
        AndroidTextView _tvPhoneNumber;
        AndroidTextView _tvCommenceDate;
        AndroidTextView _tvTerminationDate;
        Button _btnEdit;
        #endregion

        #region Properties

        /// <summary>
        /// Kept in a field because the dialog is closed later, in OnResponseSuccess, not in
        /// OnClick.
        /// </summary>
        SupplierConfigDialog _supplierConfigDialog;

        protected override int FragmentLayoutResId
        {
            get { return Resource.Layout.SettingSupplierDetails; }
        }

        /// <summary>
        /// The setter is private, so the object initializer in InitFragment is the only place this
        /// is assigned from outside the class.
        /// </summary>
        public User Supplier { get; private set; }

        public User _oldSupplier { get; set; }

        SupplierConfigShareBusiness _shareBusiness;

        #endregion

        #region Methods

        public static SettingSupplierDetailsFragment InitFragment(User supplier)
        {
            // The property is set only after construction, so anything that reads Supplier must
            // run after this factory returns.
            return new SettingSupplierDetailsFragment
            {
                Supplier = supplier,
            };
        }

        protected override void BindControls(View rootView)
        {
            _tvName = rootView.FindViewById<AndroidTextView>(Resource.Id.TextView_UserFullName);
            _tvNotification = rootView.FindViewById<AndroidTextView>(Resource.Id.TextView_Notification);
            _tvId = rootView.FindViewById<AndroidTextView>(Resource.Id.TextView_ID);
            _tvPhoneNumber = rootView.FindViewById<AndroidTextView>(Resource.Id.TextView_PhoneNumber);
            _tvCommenceDate = rootView.FindViewById<AndroidTextView>(Resource.Id.TextView_CommenceDate);
            _tvTerminationDate = rootView.FindViewById<AndroidTextView>(Resource.Id.TextView_TerminationDate);
            _btnEdit = rootView.FindViewById<Button>(Resource.Id.Button_SupplierConfig);
            _btnEdit.Text = StringResources.ButtonEdit;

            rootView.FindViewById<AndroidTextView>(Resource.Id.TextView_SupplierConfig).Text = StringResources.TitleSettingsSupplierConfig;
            rootView.FindViewById<AndroidTextView>(Resource.Id.TextView_Label_Name).Text = StringResources.LabelName;
            rootView.FindViewById<AndroidTextView>(Resource.Id.TextView_Label_Notification).Text = StringResources.LabelNotification;
            rootView.FindViewById<AndroidTextView>(Resource.Id.TextView_Label_ID).Text = StringResources.LabelId;
            rootView.FindViewById<AndroidTextView>(Resource.Id.TextView_Label_PhoneNumber).Text = StringResources.LabelPhoneNumber;
            rootView.FindViewById<AndroidTextView>(Resource.Id.TextView_Label_CommenceDate).Text = StringResources.LabelCommenceDate;
            rootView.FindViewById<AndroidTextView>(Resource.Id.TextView_Label_TerminationDate).Text = StringResources.LabelTerminationDate;

        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();

            Toolbar.ReloadToolbar(ScreenType.SettingSupplierDetails, false);

            // The fragment passes itself to the business object, which is then used in OnClick to
            // start the update.
            _shareBusiness = new SupplierConfigShareBusiness(this);

            // LoadSupplier writes to the text views, so they must already be bound when this runs.
            LoadSupplier();
        }

        public override void OnResume()
        {
            base.OnResume();

            // The click handler is attached only while the fragment is resumed and removed in
            // OnPause, so each resume adds exactly one handler.
            _btnEdit.Click += BtnEditClick;
        }

        public override void OnPause()
        {
            base.OnPause();
            
            _btnEdit.Click -= BtnEditClick;
        }

        void LoadSupplier()
        {
            // A fresh snapshot object is made on every load. With a null Supplier it stays blank
            // and the views keep whatever text they had.
            _oldSupplier = new User();

            if (Supplier == null)
            {
                return;
            }

            // The snapshot is taken before anything is shown, so it holds the values as they were
            // before any edit.
            CacheSupplier(Supplier, _oldSupplier);

            _tvName.Text = Supplier.FullName;
            _tvNotification.Text = Supplier.AllowNotification ? StringResources.LabelNotificationOn : StringResources.LabelNotificationOff;
            _tvId.Text = Supplier.Username;
            _tvPhoneNumber.Text = Supplier.PhoneNumber;
            // A null date shows as an empty string. Otherwise the pattern gives a two-digit day,
            // an abbreviated month name in the current culture and a four-digit year.
            _tvCommenceDate.Text = Supplier.CommenceDate?.ToString("dd MMM yyyy") ?? "";
            _tvTerminationDate.Text = Supplier.TerminationDate?.ToString("dd MMM yyyy") ?? "";
        }

        void BtnEditClick(object sender, EventArgs e)
        {
            // The same string is used as the fragment tag when the dialog is shown.
            var dialogFragment = AppDialogFragment.InitDialogFragment("SettingSupplierConfigDialog", "");
            ShowDialogFragment(dialogFragment, "SettingSupplierConfigDialog");
        }

        public async override void OnClick(IDialogInterface dialog, int which)
        {
            base.OnClick(dialog, which);

            // Only the positive button starts an update. Other buttons, or a dialog that is not a
            // SupplierConfigDialog, do nothing beyond the base handling.
            if (which == (int)DialogButtonType.Positive)
            {
                _supplierConfigDialog = dialog as SupplierConfigDialog;

                if (_supplierConfigDialog != null)
                {
                    // The method is async void, so this await does not hold up the caller. The
                    // reply arrives later through the response handlers under the tag checked
                    // there.
                    await _shareBusiness.EditSupplier(_supplierConfigDialog.Supplier, _supplierConfigDialog.Password,
                        _supplierConfigDialog.ConfirmPassword);
                }
            }
        }

        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var tag = e.Tag;
            // Only the supplier update reply is handled here. Every other tag falls through to the
            // base handler.
            if (tag == "ServiceSupplierUpdateTag")
            {
                DismissProgressDialog();

                var response = e.ResponseObject as UserResponseObject;

                // The returned User is only checked for null and is not copied. LoadSupplier then
                // redisplays Supplier and takes a new snapshot of it, so the next rollback
                // restores these accepted values.
                if (response?.User != null)
                {
                    _supplierConfigDialog.Dismiss();
                    ShowSettingDialog(true);
                    LoadSupplier();
                }
                else
                {
                    ShowErrorDialog(StringResources.ErrorUpdateSupplierFailed);
                }

                // Returning here keeps the base class from handling this reply a second time.
                return;
            }

            base.OnResponseSuccess(sender, e);
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var errorResponse = e.ResponseObject as ErrorResponseObject;

            // The generic error is shown for every failure, before the tag is checked. For the
            // update tag, a specific error dialog follows.
            ShowErrorResponse(errorResponse);

            // This runs for every failed response while Supplier is set, whatever its tag, and
            // before the tag is checked.
            if (Supplier != null)
            {
                // The arguments are reversed from LoadSupplier: the snapshot is the source, so
                // Supplier goes back to its last loaded values.
                CacheSupplier(_oldSupplier, Supplier);
            }

            var tag = e.Tag;
            if (tag == "ServiceSupplierUpdateTag")
            {
                DismissProgressDialog();

                ShowErrorDialog(StringResources.ErrorUpdateSupplierFailed);

                return;
            }

            base.OnResponseFailed(sender, e);
        }

        protected override bool HasChanges()
        {
            // Always reports no unsaved changes, whatever the state of the fields.
            return false;
        }

        /// <summary>
        /// Copies every field the edit dialog sets: Email, FullName, PhoneNumber, the two dates
        /// and AllowNotification, so a rollback undoes the whole refused edit.
        /// </summary>
        void CacheSupplier(User source, User des)
        {
            // Only these six fields move, and Username and anything else on User are left as they
            // were. The argument order sets the direction: saving goes from Supplier to the
            // snapshot, and a rollback goes the other way.
            des.Email = source.Email;
            des.FullName = source.FullName;
            des.PhoneNumber = source.PhoneNumber;
            des.CommenceDate = source.CommenceDate;
            des.TerminationDate = source.TerminationDate;
            des.AllowNotification = source.AllowNotification;
        }

        #endregion
    }
}
