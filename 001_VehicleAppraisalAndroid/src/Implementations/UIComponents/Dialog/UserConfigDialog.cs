/*
 * Shows a form dialog for creating or editing a User. InitializeDialog looks up the layout's views
 * and attaches their handlers. SetData clears every field and refills it from a given User. The
 * positive button validates the form, writes the values back into that User and then notifies the
 * positive-button listener. Role radio buttons act as independent toggles: OnCheckChanged and
 * RadioButtonClick share the _isCheckedChangedTriggered flag, so a click that leaves a button's
 * state unchanged unchecks it. SetData and DialogButtonClick use the view fields that
 * InitializeDialog assigns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Text;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android.Implementations.UIComponents.Dialog
{
    public class UserConfigDialog : BaseDialog
    {
        private AndroidTextField _tfId;

        private AndroidTextField _tfName;

        private AndroidTextField _tfPassword;

        private AndroidTextField _tfConfirmPassword;

        private AndroidTextField _tfPhoneNumber;

        private AndroidTextField _tfDmsUserId;

        /// <summary>
        /// Shown with the mandatory marker only for a new user; UpdateRequiredLabels switches it to
        /// plain text when IsEditing is true.
        /// </summary>
        private AndroidTextViewMandatory _tvPassword;

        private AndroidTextViewMandatory _tvConfirmPassword;

        private DateTextField _pickerCommenceDate;

        private DateTextField _pickerTerminationDate;

        private DropDownField _ddLocation;

        /// <summary>
        /// Marked mandatory by UpdateRequiredLabels only when DMS integration is enabled.
        /// </summary>
        private AndroidTextViewMandatory _tvDMSUserId;

        private RadioButton _rbAppraiser;

        private RadioButton _rbAdmin;

        private RadioButton _rbSalesperson;

        private RadioButton _rbValuer;

        private RadioButton _rbReportManager;

        private Switch _switchNotification;

        /// <summary>
        /// Holds the "role required" error; any check change or click on a role button clears it.
        /// </summary>
        private AndroidTextView _tvRolesError;

        /// <summary>
        /// Holds the date-order error from DialogButtonClick; a text change on either date picker
        /// clears it, and so does SetData.
        /// </summary>
        private AndroidTextView _pickerTerminationDateError;

        /// <summary>
        /// Set by SetData. It decides whether the DMS label is marked mandatory and whether an
        /// empty DMS user id can fail validation.
        /// </summary>
        private bool _dmsIntegrationEnabled;

        /// <summary>
        /// The same list, in the same order, that is given to the location dropdown's adapter, so
        /// the dropdown's selected position is an index into it.
        /// </summary>
        private List<Location> _locationList;

        private Switch _switchPPSR;

        /// <summary>
        /// Reflects only the AppConstants.TradeInValue entry of the user's pricing guides, not the
        /// whole list.
        /// </summary>
        private Switch _switchAllowViewPricingGuides;

        /// <summary>
        /// True when a CheckedChange has fired since the last click or SetData; RadioButtonClick
        /// reads it to tell whether its click changed anything.
        /// </summary>
        private bool _isCheckedChangedTriggered;

        protected override int DialogLayoutResId => Resource.Layout.fragment_user_config;

        public User User { get; set; }

        /// <summary>
        /// A User passed to SetData with an empty UserId still counts as new here. Its fields are
        /// loaded and its Id is locked, but the password rules for a new user apply.
        /// </summary>
        private bool IsEditing => !string.IsNullOrEmpty(User?.UserId);

        /// <summary>
        /// Filled only on a positive click that passes validation, and kept on the dialog rather
        /// than on User; when editing it may be empty.
        /// </summary>
        public string Password { get; set; }

        public string ConfirmPassword { get; set; }

        protected UserConfigDialog(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public UserConfigDialog(global::Android.Content.Context context) : base(context)
        {
        }

        public UserConfigDialog(global::Android.Content.Context context, int theme) : base(context, theme)
        {
        }

        /// <summary>
        /// Binds every view, sets its label, input type and font, and attaches its handlers.
        /// SetData and DialogButtonClick rely on the fields assigned here.
        /// </summary>
        protected override void InitializeDialog(View dialogView)
        {
            var tvTitle = dialogView.FindViewById<AndroidTextView>(Resource.Id.apcTV_title);
            tvTitle.Text = StringResources.DialogTitleUser;

            var tvId = dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.frag_user_config_tvId);
            tvId.SetTextMandatory(StringResources.LabelId);

            _tfId = dialogView.FindViewById<AndroidTextField>(Resource.Id.frag_user_config_tfId);
            // The ID field takes an email address, which matches DialogButtonClick rejecting any
            // ID that fails ValidationUtil.IsEmailAddress.
            _tfId.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
            _tfId.Hint = StringResources.HintEmailAddress;

            var tvName = dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.frag_user_config_tvName);
            tvName.SetTextMandatory(StringResources.LabelName);

            _tfName = dialogView.FindViewById<AndroidTextField>(Resource.Id.frag_user_config_tfName);
            _tfName.InputType = InputTypes.ClassText | InputTypes.TextFlagCapSentences;

            _tvPassword = dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.frag_user_config_tvPassword);
            _tvPassword.Text = StringResources.LabelPassword;

            _tfPassword = dialogView.FindViewById<AndroidTextField>(Resource.Id.frag_user_config_tfPassword);
            _tfPassword.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;

            // Each handler is detached before it is attached, so running this method again on the
            // same views leaves a single subscription instead of firing the handler twice.
            _tfPassword.InputView.TextChanged -= PasswordChanged;
            _tfPassword.InputView.TextChanged += PasswordChanged;

            _tfPassword.InputView.FocusChange -= PasswordFocusChange;
            _tfPassword.InputView.FocusChange += PasswordFocusChange;

            _tvConfirmPassword =
                dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.frag_user_config_tvConfirmPassword);
            _tvConfirmPassword.Text = StringResources.LabelConfirmPassword;

            _tfConfirmPassword =
                dialogView.FindViewById<AndroidTextField>(Resource.Id.frag_user_config_tfConfirmPassword);
            _tfConfirmPassword.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;

            var tvPhoneNumber = dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.frag_user_config_tvPhoneNumber);
            tvPhoneNumber.SetTextMandatory(StringResources.LabelPhoneNumber);

            _tfPhoneNumber = dialogView.FindViewById<AndroidTextField>(Resource.Id.frag_user_config_tfPhoneNumber);
            _tfPhoneNumber.InputType = InputTypes.ClassPhone;

            _tvDMSUserId = dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.frag_user_config_tvDMSUserId);
            _tvDMSUserId.Text = StringResources.LabelDMSUserId;

            _tfDmsUserId = dialogView.FindViewById<AndroidTextField>(Resource.Id.frag_user_config_tfDMSUserId);
            _tfDmsUserId.InputType = InputTypes.ClassText | InputTypes.TextFlagCapSentences;

            var tvCommenceDate = dialogView.FindViewById<AndroidTextView>(Resource.Id.frag_user_config_tvCommenceDate);
            tvCommenceDate.Text = StringResources.LabelCommenceDate;

            // Text changes on this picker enable or clear the termination picker through
            // CommenceDateChanged.
            _pickerCommenceDate = dialogView.FindViewById<DateTextField>(Resource.Id.frag_user_config_pickerCommenceDate);

            _pickerCommenceDate.InputView.TextChanged -= CommenceDateChanged;
            _pickerCommenceDate.InputView.TextChanged += CommenceDateChanged;

            var tvTerminationDate =
                dialogView.FindViewById<AndroidTextView>(Resource.Id.frag_user_config_tvTerminationDate);
            tvTerminationDate.Text = StringResources.LabelTerminationDate;

            _pickerTerminationDate =
                dialogView.FindViewById<DateTextField>(Resource.Id.frag_user_config_pickerTerminationDate);

            _pickerTerminationDate.InputView.TextChanged -= TerminationDateChanged;
            _pickerTerminationDate.InputView.TextChanged += TerminationDateChanged;

            _pickerTerminationDateError =
                dialogView.FindViewById<AndroidTextView>(Resource.Id.frag_user_config_tvPickerTDError);

            var tvLocation = dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.frag_user_config_tvLocation);
            tvLocation.SetTextMandatory(StringResources.LabelDefaultLocationId);

            _ddLocation = dialogView.FindViewById<DropDownField>(Resource.Id.frag_user_config_ddLocation);

            var tvRoles = dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.frag_user_config_tvRoles);
            tvRoles.SetTextMandatory(StringResources.LabelRoles);

            // All five role buttons share OnCheckChanged and RadioButtonClick, which together make
            // them toggle on and off independently.
            _rbSalesperson = dialogView.FindViewById<RadioButton>(Resource.Id.frag_user_config_rbSalesperson);
            _rbSalesperson.Text = StringResources.RadioButtonSalesperson;
            _rbSalesperson.CheckedChange -= OnCheckChanged;
            _rbSalesperson.CheckedChange += OnCheckChanged;
            _rbSalesperson.Click -= RadioButtonClick;
            _rbSalesperson.Click += RadioButtonClick;
			_rbSalesperson.Typeface = FontUtil.LoadFont(dialogView.Context, 1);

            _rbAppraiser = dialogView.FindViewById<RadioButton>(Resource.Id.frag_user_config_rbAppraiser);
            _rbAppraiser.Text = StringResources.RadioButtonAppraiser;
            _rbAppraiser.CheckedChange -= OnCheckChanged;
            _rbAppraiser.CheckedChange += OnCheckChanged;
            _rbAppraiser.Click -= RadioButtonClick;
            _rbAppraiser.Click += RadioButtonClick;
			_rbAppraiser.Typeface = FontUtil.LoadFont(dialogView.Context, 1);

            _rbAdmin = dialogView.FindViewById<RadioButton>(Resource.Id.frag_user_config_rbAdmin);
            _rbAdmin.Text = StringResources.RadioButtonAdmin;
            _rbAdmin.CheckedChange -= OnCheckChanged;
            _rbAdmin.CheckedChange += OnCheckChanged;
            _rbAdmin.Click -= RadioButtonClick;
            _rbAdmin.Click += RadioButtonClick;
			_rbAdmin.Typeface = FontUtil.LoadFont(dialogView.Context, 1);

            _rbValuer = dialogView.FindViewById<RadioButton>(Resource.Id.frag_user_config_rbValuer);
            _rbValuer.Text = StringResources.RadioButtonValuer;
			_rbValuer.Typeface = FontUtil.LoadFont(dialogView.Context, 1);

            _rbValuer.CheckedChange -= OnCheckChanged;
            _rbValuer.CheckedChange += OnCheckChanged;
            _rbValuer.Click -= RadioButtonClick;
            _rbValuer.Click += RadioButtonClick;

            _rbReportManager = dialogView.FindViewById<RadioButton>(Resource.Id.frag_user_config_rbReportManager);
            _rbReportManager.Text = StringResources.RadioButtonReportManager;
			_rbReportManager.Typeface = FontUtil.LoadFont(dialogView.Context, 1);

            _rbReportManager.CheckedChange -= OnCheckChanged;
            _rbReportManager.CheckedChange += OnCheckChanged;
            _rbReportManager.Click -= RadioButtonClick;
            _rbReportManager.Click += RadioButtonClick;

            _tvRolesError = dialogView.FindViewById<AndroidTextView>(Resource.Id.frag_user_config_tvRolesError);

            _switchNotification = dialogView.FindViewById<Switch>(Resource.Id.frag_user_config_switchNotification);
            _switchNotification.Text = StringResources.LabelNotification;
			_switchNotification.Typeface = FontUtil.LoadFont(dialogView.Context, 1);

            // DialogButtonClick compares the sender's Id with _btnPositive to choose between
            // validating the form and the base behaviour.
            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.apcBTN_positive);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.apcBTN_negative);

            _switchPPSR = dialogView.FindViewById<Switch>(Resource.Id.frag_user_config_switchAllowPPSR);
            _switchPPSR.Text = StringResources.LabelAllowPPSR;
			_switchPPSR.Typeface = FontUtil.LoadFont(dialogView.Context, 1);

            _switchAllowViewPricingGuides =  dialogView.FindViewById<Switch>(Resource.Id.frag_user_config_switchAllowViewPricingGuides);
            _switchAllowViewPricingGuides.Text = StringResources.LabelAllowViewPricingGuides;
            _switchAllowViewPricingGuides.Typeface = FontUtil.LoadFont(dialogView.Context, 1);

        }

        /// <summary>
        /// Runs on focus changes. It shows the strength error only when the field loses focus with
        /// a non-empty password that fails CheckPasswordStrength. The next edit clears that error
        /// through PasswordChanged.
        /// </summary>
        private void PasswordFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus && !string.IsNullOrEmpty(_tfPassword.Input) && !CheckPasswordStrength(_tfPassword.Input))
            {
                _tfPassword.Error = StringResources.ErrorPasswordStrength;
            }
        }

        /// <summary>
        /// Resets the form and loads a user into it. Pass null for a new user, or an existing User
        /// to edit; the same object is later modified in place by DialogButtonClick.
        /// </summary>
        public void SetData(User user, List<Location> locationList, bool dmsIntegrationEnabled)
        {
            User = user;
            _dmsIntegrationEnabled = dmsIntegrationEnabled;
            // This runs after User is assigned, because IsEditing reads User to choose between the
            // mandatory and plain password labels.
            UpdateRequiredLabels();

            _locationList = locationList;
            // The adapter is replaced only for a non-empty list; with a null or empty list the
            // dropdown is not touched and the default location is never written back.
            if (_locationList?.Count > 0)
            {
                _ddLocation.SetAdapter(_locationList.ToList<IDropDownItem>());
            }

            // Every field is reset first, so a dialog reused for another user shows no leftover
            // input or error text.
            _tfId.Input = string.Empty;
            _tfId.Error = null;
            _tfId.Enabled = true;
            _tfName.Input = string.Empty;
            _tfName.Error = null;
            _tfPassword.Input = string.Empty;
            _tfPassword.Error = null;
            _tfConfirmPassword.Input = string.Empty;
            _tfConfirmPassword.Error = null;
            _tfConfirmPassword.Enabled = false;
            _tfPhoneNumber.Input = string.Empty;
            _tfPhoneNumber.Error = null;
            _pickerCommenceDate.Date = null;
            _pickerTerminationDate.Date = null;
            _pickerTerminationDateError.Text = string.Empty;
            _tfDmsUserId.Input = string.Empty;
            _tfDmsUserId.Error = null;
            _rbSalesperson.Checked = false;
            _rbAdmin.Checked = false;
            _rbValuer.Checked = false;
            _rbAppraiser.Checked = false;
            _rbReportManager.Checked = false;

            _tvRolesError.Text = string.Empty;
            _switchNotification.Checked = false;
            _ddLocation.SelectedItemPosition = 0;
            _switchPPSR.Checked = false;
            // The pricing-guides switch starts on for a new user; a loaded user overwrites it
            // below.
            _switchAllowViewPricingGuides.Checked = true;

            if (User != null)
            {
                _tfId.Input = User.Email;
                // Any loaded user's email is locked, even one whose UserId is empty.
                _tfId.Enabled = false;
                _tfName.Input = User.FullName;
                _tfPhoneNumber.Input = User.PhoneNumber;
                _pickerCommenceDate.Date = User.CommenceDate;
                _pickerTerminationDate.Date = User.TerminationDate;
                _tfDmsUserId.Input = User.DmsUserId;
                _switchNotification.Checked = User.AllowNotification;
                _switchPPSR.Checked = User.AllowPpsrSearch;
                _switchAllowViewPricingGuides.Checked = User.AllowViewTradeInValue;
                // The termination picker is enabled only when a commence date exists, which
                // matches the rule in CommenceDateChanged.
                if (User.CommenceDate.HasValue)
                {
                    _pickerTerminationDate.Enabled = true;
                }

                if (User.Roles != null && User.Roles.Count > 0)
                {
                    // Each role is checked on its own test, so a user with several roles gets
                    // several buttons checked.
                    if (User.IsAdmin)
                    {
                        _rbAdmin.Checked = true;
                    }

                    if (User.IsAppraiser)
                    {
                        _rbAppraiser.Checked = true;
                    }

                    if (User.IsSalesperson)
                    {
                        _rbSalesperson.Checked = true;
                    }

                    if (User.IsValuer)
                    {
                        _rbValuer.Checked = true;
                    }

                    if (User.IsReportManager)
                    {
                        _rbReportManager.Checked = true;
                    }
                }

                if (_locationList?.Count > 0)
                {
                    // FindIndex returns -1 when no location matches DefaultLocationId; the
                    // selection then stays at position 0, the first location.
                    var index = _locationList.FindIndex(obj => obj.LocationId == User.DefaultLocationId);
                    if (index >= 0)
                    {
                        _ddLocation.SelectedItemPosition = index;
                    }
                }
            }

            // The Checked changes above set the flag; cleared so the first click is judged on its own.
            _isCheckedChangedTriggered = false;
        }

        /// <summary>
        /// Updates the mandatory markers on the DMS and password labels for the current User and
        /// DMS setting.
        /// </summary>
        private void UpdateRequiredLabels()
        {
            if (_dmsIntegrationEnabled)
            {
                _tvDMSUserId.SetTextMandatory(StringResources.LabelDMSUserId);
            }

            if (IsEditing)
            {
                _tvPassword.Text = StringResources.LabelPassword;
                _tvConfirmPassword.Text = StringResources.LabelConfirmPassword;
            }
            else
            {
                _tvPassword.SetTextMandatory(StringResources.LabelPassword);
                _tvConfirmPassword.SetTextMandatory(StringResources.LabelConfirmPassword);
            }
        }


        /// <summary>
        /// Handles the dialog's buttons. A valid positive click copies the form into User, Password
        /// and ConfirmPassword and then calls the positive listener; any other button falls through
        /// to BaseDialog.
        /// </summary>
        protected override void DialogButtonClick(object sender, EventArgs e)
        {
            SoftKeyboardUtil.HideKeyboard(Context);
            var view = sender as View;

            // Validation runs only when the positive button was pressed and a listener is set;
            // otherwise the base handler deals with the click.
            if (_btnPositive != null && view?.Id == _btnPositive.Id && _positiveButtonListener != null)
            {
                var validationResult = true;

                if (string.IsNullOrEmpty(_tfId.Input))
                {
                    validationResult = false;
                    _tfId.Error = StringResources.ErrorIdRequired;
                }
                else if (!ValidationUtil.IsEmailAddress(_tfId.Input))
                {
                    validationResult = false;
                    _tfId.Error = StringResources.ErrorEmailFormatInvalid;
                }

                if (string.IsNullOrEmpty(_tfName.Input))
                {
                    validationResult = false;
                    _tfName.Error = StringResources.ErrorNameRequired;
                }

                validationResult = validationResult && ValidatePassword();

                if (string.IsNullOrEmpty(_tfPhoneNumber.Input))
                {
                    validationResult = false;
                    _tfPhoneNumber.Error = StringResources.ErrorPhoneNumberRequired;
                }

                // Fails when a termination date has no commence date, or when the commence day is
                // later than the termination day. Only the date parts are compared, so the same
                // day on both pickers passes because CompareTo returns 0.
                if (_pickerTerminationDate.Date.HasValue && !_pickerCommenceDate.Date.HasValue ||
                    _pickerTerminationDate.Date.HasValue && _pickerCommenceDate.Date.HasValue && _pickerCommenceDate.Date.Value.Date.CompareTo(_pickerTerminationDate.Date.Value.Date) > 0)
                {
                    validationResult = false;
                    _pickerTerminationDateError.Text = StringResources.ErrorCommenceDate;
                }

                if (_dmsIntegrationEnabled && string.IsNullOrEmpty(_tfDmsUserId.Input))
                {
                    // An empty DMS id is an error for a new user or for a user whose
                    // IsRequestDmsUserId is set; other existing users may leave it blank.
                    if (User == null || User.IsRequestDmsUserId)
                    {
                        validationResult = false;
                        _tfDmsUserId.Error = StringResources.ErrorDmsUserIdRequired;
                    }
                }

                // At least one role must be checked.
                if (!_rbAdmin.Checked && !_rbAppraiser.Checked && !_rbSalesperson.Checked && !_rbValuer.Checked &&
                    !_rbReportManager.Checked)
                {
                    validationResult = false;
                    _tvRolesError.Text = StringResources.ErrorRoleRequired;
                }

                // On failure nothing is written to User or Password, and the error texts set above
                // stay visible.
                if (!validationResult)
                {
                    return;
                }

                // A new User is created only when SetData received null; otherwise the caller's
                // object is changed in place.
                if (User == null)
                {
                    User = new User();
                }

                User.Email = _tfId.Input;
                User.FullName = _tfName.Input;
                User.PhoneNumber = _tfPhoneNumber.Input;
                User.CommenceDate = _pickerCommenceDate.Date;
                User.TerminationDate = _pickerTerminationDate.Date;
                User.DmsUserId = _tfDmsUserId.Input;
                User.AllowNotification = _switchNotification.Checked;
                // The passwords are stored on the dialog properties, not on User.
                Password = _tfPassword.Input;
                ConfirmPassword = _tfConfirmPassword.Input;
                User.AllowPpsrSearch = _switchPPSR.Checked;
                // The switch is the "Trade-In Value" entry that AllowViewTradeInValue reads; other guides stay.
                User.AllowViewPricingGuides = (User.AllowViewPricingGuides ?? new List<string>()).Where(g => g != AppConstants.TradeInValue).ToList();
                // Every TradeInValue entry is removed before the optional add, so the entry
                // appears at most once. For example, [X, TradeIn, TradeIn] becomes [X], and then
                // [X, TradeIn] when the switch is on.
                if (_switchAllowViewPricingGuides.Checked)
                {
                    User.AllowViewPricingGuides.Add(AppConstants.TradeInValue);
                }

                // The role names saved are the same strings as the buttons' labels, always in the
                // order Admin, Appraiser, Salesperson, Valuer, ReportManager.
                var roleList = new List<string>();

                if (_rbAdmin.Checked)
                {
                    roleList.Add(StringResources.RadioButtonAdmin);
                }

                if (_rbAppraiser.Checked)
                {
                    roleList.Add(StringResources.RadioButtonAppraiser);
                }

                if (_rbSalesperson.Checked)
                {
                    roleList.Add(StringResources.RadioButtonSalesperson);
                }

                if (_rbValuer.Checked)
                {
                    roleList.Add(StringResources.RadioButtonValuer);
                }

                if (_rbReportManager.Checked)
                {
                    roleList.Add(StringResources.RadioButtonReportManager);
                }

                User.Roles = roleList;

                if (_locationList?.Count > 0)
                {
                    // The selected position indexes _locationList directly, because the adapter
                    // was built from that list in the same order.
                    User.DefaultLocationId = _locationList[_ddLocation.SelectedItemPosition].LocationId;
                }

                _positiveButtonListener.OnClick(this, (int)global::Android.Content.DialogButtonType.Positive);
            }
            else
            {
                base.DialogButtonClick(sender, e);
            }
        }

        /// <summary>
        /// Returns whether the password pair is acceptable, and sets at most one error message on
        /// the first failing check.
        /// </summary>
        private bool ValidatePassword()
        {
            // When editing, leaving both fields blank passes.
            if (IsEditing && string.IsNullOrEmpty(_tfPassword.Input) && string.IsNullOrEmpty(_tfConfirmPassword.Input))
            {
                return true;
            }

            var validationResult = true;

            // The checks stop at the first failure, in this order: password present, password
            // strong, confirmation present, confirmation matches.
            if (string.IsNullOrEmpty(_tfPassword.Input))
            {
                validationResult = false;
                _tfPassword.Error = StringResources.ErrorPasswordRequired;
            }
            else if (!CheckPasswordStrength(_tfPassword.Input))
            {
                validationResult = false;
                _tfPassword.Error = StringResources.ErrorPasswordStrength;
            }
            else if (string.IsNullOrEmpty(_tfConfirmPassword.Input))
            {
                validationResult = false;
                _tfConfirmPassword.Error = StringResources.ErrorConfirmPasswordRequired;
            }
            else if (_tfPassword.Input != _tfConfirmPassword.Input)
            {
                validationResult = false;
                _tfConfirmPassword.Error = StringResources.ErrorPasswordNotMatch;
            }

            return validationResult;
        }

        /// <summary>
        /// Requires at least 6 characters, including a non-letter-or-digit, a digit, a lowercase
        /// and an uppercase letter. For example, "Abc12!" passes, while "abc123" fails for lacking
        /// an uppercase letter and a symbol.
        /// </summary>
        private bool CheckPasswordStrength(string password)
        {
            return password.Length >= 6
                && password.Any(character => !char.IsLetterOrDigit(character))
                && password.Any(character => char.IsDigit(character))
                && password.Any(character => char.IsLower(character))
                && password.Any(character => char.IsUpper(character));
        }

        /// <summary>
        /// Clears the password error on each edit. Emptying the password also empties and disables
        /// the confirmation field, so a confirmation can't be left behind without a password.
        /// </summary>
        private void PasswordChanged(object sender, TextChangedEventArgs e)
        {
            _tfPassword.Error = null;
            if (string.IsNullOrEmpty(_tfPassword.Input))
            {
                _tfConfirmPassword.Input = string.Empty;
                _tfConfirmPassword.Enabled = false;
            }
            else
            {
                _tfConfirmPassword.Enabled = true;
            }
        }

        /// <summary>
        /// A cleared commence date also disables and clears the termination date, which keeps the
        /// rule that a termination date needs a commence date.
        /// </summary>
        private void CommenceDateChanged(object sender, TextChangedEventArgs e)
        {
            _pickerTerminationDateError.Text = string.Empty;
            if (_pickerCommenceDate.Date.HasValue)
            {
                _pickerTerminationDate.Enabled = true;
            }
            else
            {
                _pickerTerminationDate.Enabled = false;
                _pickerTerminationDate.Date = null;
            }
        }

        /// <summary>
        /// Any termination date edit removes the date-order error until the next positive click
        /// checks again.
        /// </summary>
        private void TerminationDateChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            _pickerTerminationDateError.Text = string.Empty;
        }

        private void OnCheckChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            _tvRolesError.Text = string.Empty;
            // This flag must be set before RadioButtonClick reads it. The handler order is
            // CheckedChange first, then Click. SetData clears what its own Checked changes set.
            _isCheckedChangedTriggered = true;
        }

        /// <summary>
        /// Lets a role button be turned off. Clicking an unchecked button fires CheckedChange
        /// first, which sets the flag, so the button stays checked. Clicking an already checked
        /// button fires no CheckedChange, so the flag is false and the button is unchecked here.
        /// </summary>
        private void RadioButtonClick(object sender, EventArgs e)
        {
            _tvRolesError.Text = string.Empty;
            var radioButton = sender as RadioButton;
            if (!_isCheckedChangedTriggered && radioButton != null)
            {
                radioButton.Checked = false;
            }

            // The flag is reset after every click, so each click is judged only by its own
            // CheckedChange.
            _isCheckedChangedTriggered = false;
        }
    }
}
