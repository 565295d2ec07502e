/*
 * Dialog for creating or editing a supplier user, with fields for an email ID, name, password and
 * confirmation, phone number, commence and termination dates, and a notification switch.
 * InitializeDialog finds and configures the views, and it must run before SetSupplier. SetSupplier
 * clears every field and then, when a User is given, fills the fields from it. Text-change and
 * focus handlers keep dependent fields consistent while typing: the confirm box is enabled only
 * while a password is present, and the termination picker follows the commence date. On the
 * positive button, DialogButtonClick validates all fields, writes the values back into Supplier
 * (creating one if it is null), stores the passwords separately and then notifies the
 * positive-button listener.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android.Implementations.UIComponents.Dialog
{
    public class SupplierConfigDialog : BaseDialog
    {
        /// <summary>
        /// Holds the email address that serves as the supplier's ID; SetSupplier locks it whenever
        /// a User is loaded.
        /// </summary>
        private AndroidTextField _tfId;
        private AndroidTextField _tfName;
        private AndroidTextField _tfPassword;
        private AndroidTextField _tfConfirmPassword;
        private AndroidTextField _tfPhoneNumber;

        /// <summary>
        /// These labels switch between plain and mandatory text according to IsEditing; see
        /// UpdateRequiredLabels.
        /// </summary>
        private AndroidTextViewMandatory _tvPassword;
        private AndroidTextViewMandatory _tvConfirmPassword;

        private DateTextField _pickerCommenceDate;
        private DateTextField _pickerTerminationDate;

        private Switch _switchNotification;
        /// <summary>
        /// One message shared by both date pickers; it is cleared whenever either date changes and
        /// set again on submit.
        /// </summary>
        private AndroidTextView _pickerTerminationDateError;

        protected override int DialogLayoutResId => Resource.Layout.dialog_supplier_config;

        /// <summary>
        /// Null means a new supplier; DialogButtonClick either creates a User here or updates the
        /// existing one in place.
        /// </summary>
        public User Supplier { get; set; }

        /// <summary>
        /// Editing requires a non-empty UserId, so a User passed in without one gets the
        /// new-supplier password rules and labels.
        /// </summary>
        private bool IsEditing => !string.IsNullOrEmpty(Supplier?.UserId);

        /// <summary>
        /// Set only after validation passes, just before the positive listener is called; the
        /// passwords are never written into the User.
        /// </summary>
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }

        protected SupplierConfigDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SupplierConfigDialog(Context context) : base(context)
        {
        }

        public SupplierConfigDialog(Context context, int theme) : base(context, theme)
        {
        }

        /// <summary>
        /// Looks up and configures every view; all other methods use the fields it sets, so it has
        /// to run first.
        /// </summary>
        protected override void InitializeDialog(View dialogView)
        {
            dialogView.FindViewById<AndroidTextView>(Resource.Id.dialogTitle).Text = StringResources.DialogTitleSupplier;

            dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.tvId).SetTextMandatory(StringResources.LabelId);
            _tfId = dialogView.FindViewById<AndroidTextField>(Resource.Id.tfId);
            // The email input type suits the keyboard to addresses; the format itself is checked
            // by ValidationUtil.IsEmailAddress on submit.
            _tfId.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
            _tfId.Hint = StringResources.HintEmailAddress;

            dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.tvName).SetTextMandatory(StringResources.LabelName);
            _tfName = dialogView.FindViewById<AndroidTextField>(Resource.Id.tfName);
            _tfName.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;

            _tvPassword = dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.tvPassword);
            // Starts as plain text; UpdateRequiredLabels switches it to the mandatory form for new
            // suppliers.
            _tvPassword.Text = StringResources.LabelPassword;
            _tfPassword = dialogView.FindViewById<AndroidTextField>(Resource.Id.tfPassword);
            _tfPassword.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
            // Removing each handler before adding it keeps exactly one subscription if this method
            // runs again on the same views.
            _tfPassword.InputView.TextChanged -= PasswordChanged;
            _tfPassword.InputView.TextChanged += PasswordChanged;
            _tfPassword.InputView.FocusChange -= PasswordFocusChange;
            _tfPassword.InputView.FocusChange += PasswordFocusChange;

            _tvConfirmPassword = dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.tvConfirmPassword);
            _tvConfirmPassword.Text = StringResources.LabelConfirmPassword;
            _tfConfirmPassword = dialogView.FindViewById<AndroidTextField>(Resource.Id.tfConfirmPassword);
            _tfConfirmPassword.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;

            dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.tvPhoneNumber).SetTextMandatory(StringResources.LabelPhoneNumber);
            _tfPhoneNumber = dialogView.FindViewById<AndroidTextField>(Resource.Id.tfPhoneNumber);
            _tfPhoneNumber.InputType = InputTypes.ClassPhone;

            dialogView.FindViewById<AndroidTextView>(Resource.Id.tvCommenceDate).Text = StringResources.LabelCommenceDate;
            _pickerCommenceDate = dialogView.FindViewById<DateTextField>(Resource.Id.tfCommenceDate);
            _pickerCommenceDate.InputView.TextChanged -= CommenceDateChanged;
            _pickerCommenceDate.InputView.TextChanged += CommenceDateChanged;

            dialogView.FindViewById<AndroidTextView>(Resource.Id.tvTerminationDate).Text = StringResources.LabelTerminationDate;
            _pickerTerminationDate = dialogView.FindViewById<DateTextField>(Resource.Id.tfTerminationDate);
            _pickerTerminationDate.InputView.TextChanged -= TerminationDateChanged;
            _pickerTerminationDate.InputView.TextChanged += TerminationDateChanged;

            _pickerTerminationDateError = dialogView.FindViewById<AndroidTextView>(Resource.Id.tvTerminationDateError);

            _switchNotification = dialogView.FindViewById<Switch>(Resource.Id.switchNotification);
            _switchNotification.Text = StringResources.LabelNotification;
            _switchNotification.Typeface = FontUtil.LoadFont(dialogView.Context, 1);

            // These are base-class fields; DialogButtonClick compares the tapped view's Id with
            // _btnPositive.
            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btnPositive);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btnClose);
        }

        /// <summary>
        /// Reports a weak password as soon as the box loses focus, but an empty box is left for
        /// submit validation to report.
        /// </summary>
        private void PasswordFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus && !string.IsNullOrEmpty(_tfPassword.Input) && !CheckPasswordStrength(_tfPassword.Input))
            {
                _tfPassword.Error = StringResources.ErrorPasswordStrength;
            }
        }

        /// <summary>
        /// Pass null to start a new supplier. Every field is reset first, so nothing from a
        /// previous supplier carries over.
        /// </summary>
        public void SetSupplier(User supplier)
        {
            Supplier = supplier;

            // This has to come after Supplier is assigned, because IsEditing reads it.
            UpdateRequiredLabels();

            _tfId.Input = string.Empty;
            _tfId.Error = null;
            _tfId.Enabled = true;

            _tfName.Input = string.Empty;
            _tfName.Error = null;

            _tfPassword.Input = string.Empty;
            _tfPassword.Error = null;

            _tfConfirmPassword.Input = string.Empty;
            _tfConfirmPassword.Error = null;
            // The confirm box starts disabled; PasswordChanged enables it once a password is
            // typed.
            _tfConfirmPassword.Enabled = false;

            _tfPhoneNumber.Input = string.Empty;
            _tfPhoneNumber.Error = null;

            _pickerCommenceDate.Date = null;
            _pickerTerminationDate.Date = null;
            _pickerTerminationDateError.Text = string.Empty;
            _switchNotification.Checked = false;

            // The password boxes stay empty even when editing; leaving both blank passes
            // validation in edit mode.
            if (Supplier != null)
            {
                _tfId.Input = Supplier.Email;
                // The ID is locked whenever a User is supplied, even one without a UserId.
                _tfId.Enabled = false;

                _tfName.Input = Supplier.FullName;
                _tfPhoneNumber.Input = Supplier.PhoneNumber;
                _pickerCommenceDate.Date = Supplier.CommenceDate;
                _pickerTerminationDate.Date = Supplier.TerminationDate;
                _switchNotification.Checked = Supplier.AllowNotification;

                // The termination picker is enabled only when there is a commence date to compare
                // it with.
                if (Supplier.CommenceDate.HasValue)
                {
                    _pickerTerminationDate.Enabled = true;
                }
            }
        }

        private void UpdateRequiredLabels()
        {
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
        /// Only a tap on the positive button, with a listener set, runs validation; every other
        /// case goes to the base handler. When validation fails, the method ends without calling
        /// the listener or the base, leaving the errors on the fields.
        /// </summary>
        protected override void DialogButtonClick(object sender, EventArgs e)
        {
            SoftKeyboardUtil.HideKeyboard(Context);

            if (_btnPositive != null && sender is View viewTapped && viewTapped.Id == _btnPositive.Id && _positiveButtonListener != null)
            {
                // Each check runs even after an earlier one fails, so all field errors show at
                // once; the password check is the exception.
                bool checkError = true;

                if (string.IsNullOrEmpty(_tfId.Input))
                {
                    checkError = false;
                    _tfId.Error = StringResources.ErrorIdRequired;
                }
                else if (!ValidationUtil.IsEmailAddress(_tfId.Input))
                {
                    checkError = false;
                    _tfId.Error = StringResources.ErrorEmailFormatInvalid;
                }

                if (string.IsNullOrEmpty(_tfName.Input))
                {
                    checkError = false;
                    _tfName.Error = StringResources.ErrorNameRequired;
                }

                // Because of short-circuiting, ValidatePassword runs only if the ID and name
                // checks passed, so password errors appear only after those are valid.
                checkError = checkError && ValidatePassword();

                if (string.IsNullOrEmpty(_tfPhoneNumber.Input))
                {
                    checkError = false;
                    _tfPhoneNumber.Error = StringResources.ErrorPhoneNumberRequired;
                }

                // A termination date without a commence date is rejected, and so is a commence
                // date later than termination. Only the .Date parts are compared, so a commence
                // time of 14:00 and a termination time of 09:00 on the same day compare equal and
                // pass.
                var supplierNotYetCommenceWorking = _pickerTerminationDate.Date.HasValue && !_pickerCommenceDate.Date.HasValue;
                var invalidDates = _pickerTerminationDate.Date.HasValue && _pickerCommenceDate.Date.HasValue
                    ? (DateTime.Compare(_pickerCommenceDate.Date.Value.Date, _pickerTerminationDate.Date.Value.Date) > 0)
                    : false;
                if (supplierNotYetCommenceWorking || invalidDates)
                {
                    checkError = false;
                    _pickerTerminationDateError.Text = StringResources.ErrorCommenceDate;
                }

                if (checkError)
                {
                    // A new supplier gets the Supplier role and default location 0.
                    if (Supplier == null)
                    {
                        Supplier = new User()
                        {
                            Roles = new List<string> { "Supplier" },
                            DefaultLocationId = 0
                        };
                    }

                    Supplier.Email = _tfId.Input;
                    Supplier.FullName = _tfName.Input;
                    Supplier.PhoneNumber = _tfPhoneNumber.Input;
                    Supplier.CommenceDate = _pickerCommenceDate.Date;
                    Supplier.TerminationDate = _pickerTerminationDate.Date;
                    Supplier.AllowNotification = _switchNotification.Checked;

                    // In edit mode these may both be empty, meaning the password is unchanged.
                    Password = _tfPassword.Input;
                    ConfirmPassword = _tfConfirmPassword.Input;

                    _positiveButtonListener.OnClick(this, (int)DialogButtonType.Positive);
                    return;
                }
            }
            else
            {
                base.DialogButtonClick(sender, e);
            }
        }

        /// <summary>
        /// Returns whether the passwords are acceptable and sets an error on the first field that
        /// fails. In edit mode, both boxes empty passes; a confirmation typed without a password
        /// fails as password required.
        /// </summary>
        private bool ValidatePassword()
        {
            // If in editing mode, check whether password are NOT change
            if (IsEditing && string.IsNullOrEmpty(_tfPassword.Input) && string.IsNullOrEmpty(_tfConfirmPassword.Input))
            {
                return true;
            }

            bool result = true;

            // Check password
            if (string.IsNullOrEmpty(_tfPassword.Input))
            {
                result = false;
                _tfPassword.Error = StringResources.ErrorPasswordRequired;
            }
            else if (!CheckPasswordStrength(_tfPassword.Input))
            {
                result = false;
                _tfPassword.Error = StringResources.ErrorPasswordStrength;
            }
            else if (string.IsNullOrEmpty(_tfConfirmPassword.Input))
            {
                result = false;
                _tfConfirmPassword.Error = StringResources.ErrorConfirmPasswordRequired;
            }
            else if (_tfPassword.Input != _tfConfirmPassword.Input)
            {
                result = false;
                _tfConfirmPassword.Error = StringResources.ErrorPasswordNotMatch;
            }

            return result;
        }

        /// <summary>
        /// Requires at least 6 characters, with at least one each of non-alphanumeric, digit,
        /// lowercase and uppercase. For example, "Abc12!" passes, while "Abc123" fails for lack of
        /// a symbol. A space counts as a special character.
        /// </summary>
        private bool CheckPasswordStrength(string password)
        {
            if (password.Length >= 6                        // At least 6 characters
                && password.Any(character => !char.IsLetterOrDigit(character))  // At least ONE special character
                && password.Any(character => char.IsDigit(character))           // At least ONE digit
                && password.Any(character => char.IsLower(character))           // At least ONE lowercase
                && password.Any(character => char.IsUpper(character)))          // At least ONE uppercase
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Any edit clears the password error. Emptying the password also clears and disables the
        /// confirm box, so no stale confirmation stays behind.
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
        /// Removing the commence date also disables and clears the termination date, so a
        /// termination date never stands alone; any change clears the date error.
        /// </summary>
        private void CommenceDateChanged(object sender, TextChangedEventArgs e)
        {
            _pickerTerminationDateError.Text = string.Empty;

            if (_pickerCommenceDate.Date != null)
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
        /// The termination date is checked again on submit, so any change here only clears the old
        /// error.
        /// </summary>
        private void TerminationDateChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            _pickerTerminationDateError.Text = string.Empty;
        }
    }
}
