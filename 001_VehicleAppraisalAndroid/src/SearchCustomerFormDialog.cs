/*
 * Dialog with given name, surname, phone and email fields for a customer search. InitializeDialog
 * labels the view and binds the fields. SetPerson can then prefill them, and the host reads the
 * four properties after a button press. The soft keyboard is closed before the base class handles
 * any button.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Asks for the person fields to search customers by. The host reads them back when the
    /// positive button is pressed and runs the search itself.
    /// </summary>
    public class SearchCustomerFormDialog : BaseDialog
    {
        /// <summary>
        /// Bound in InitializeDialog and null before it runs, so SetPerson and the four properties
        /// need it to have run first.
        /// </summary>
        private AndroidTextField _txtGivenName;
        private AndroidTextField _txtSurname;
        private AndroidTextField _txtPhoneNumber;
        private AndroidTextField _txtEmail;

        protected override int DialogLayoutResId => Resource.Layout.dialog_search_customer;

        // Read straight from the fields, so they hold the text shown when the button was pressed.
        public string GivenName => _txtGivenName.Input;

        public string Surname => _txtSurname.Input;

        public string PhoneNumber => _txtPhoneNumber.Input;

        public string Email => _txtEmail.Input;

        /// <summary>
        /// Used by the runtime to wrap an existing Java object.
        /// </summary>
        protected SearchCustomerFormDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SearchCustomerFormDialog(Context context) : base(context)
        {
        }

        /// <summary>
        /// Same dialog, built with the given theme resource.
        /// </summary>
        public SearchCustomerFormDialog(Context context, int theme) : base(context, theme)
        {
        }

        protected override void InitializeDialog(View dialogView)
        {
            dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_title).Text = StringResources.SectionTitleCustomerInfo;
            dialogView.FindViewById<AndroidTextView>(Resource.Id.lblGivenName).Text = StringResources.LabelGivenName;
            dialogView.FindViewById<AndroidTextView>(Resource.Id.lblSurname).Text = StringResources.LabelSurname;
            dialogView.FindViewById<AndroidTextView>(Resource.Id.lblPhoneNumber).Text = StringResources.LabelPhoneNumber;
            dialogView.FindViewById<AndroidTextView>(Resource.Id.lblEmail).Text = StringResources.LabelEmail;

            _txtGivenName = dialogView.FindViewById<AndroidTextField>(Resource.Id.tfGivenName);
            // Person-name input; the keyboard's action moves on to the next field.
            _txtGivenName.InputType = InputTypes.ClassText | InputTypes.TextVariationPersonName;
            _txtGivenName.ImeAction = global::Android.Views.InputMethods.ImeAction.Next;

            _txtSurname = dialogView.FindViewById<AndroidTextField>(Resource.Id.tfSurname);
            _txtSurname.InputType = InputTypes.ClassText | InputTypes.TextVariationPersonName;
            _txtSurname.ImeAction = global::Android.Views.InputMethods.ImeAction.Next;

            _txtPhoneNumber = dialogView.FindViewById<AndroidTextField>(Resource.Id.tfPhoneNumber);
            // Phone keypad input.
            _txtPhoneNumber.InputType = InputTypes.ClassPhone;
            _txtPhoneNumber.ImeAction = global::Android.Views.InputMethods.ImeAction.Next;

            _txtEmail = dialogView.FindViewById<AndroidTextField>(Resource.Id.tfEmail);
            _txtEmail.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
            // The email field is last, so its keyboard action is Done instead of Next.
            _txtEmail.ImeAction = global::Android.Views.InputMethods.ImeAction.Done;

            // _btnPositive and _btnClose are inherited fields; this layout supplies their views.
            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_positive);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btn_close);
        }

        /// <summary>
        /// Prefills the four fields with what the customer page holds; null shows an empty field.
        /// </summary>
        public void SetPerson(string givenName, string surname, string phoneNumber, string email)
        {
            // All four fields are overwritten, so a reused dialog drops the text of an earlier
            // search.
            _txtGivenName.Input = givenName ?? string.Empty;
            _txtSurname.Input = surname ?? string.Empty;
            _txtPhoneNumber.Input = phoneNumber ?? string.Empty;
            _txtEmail.Input = email ?? string.Empty;
        }

        protected override void DialogButtonClick(object sender, EventArgs e)
        {
            // The keyboard is hidden while the dialog is still showing, before the base handling
            // may close it.
            SoftKeyboardUtil.HideKeyboard(Context, null);
            base.DialogButtonClick(sender, e);
        }
    }
}
