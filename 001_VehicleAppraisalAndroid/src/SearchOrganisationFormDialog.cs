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
    /// Asks for the organisation name to search for. The host reads OrganizationName when the
    /// positive button is pressed and runs the search itself.
    /// </summary>
    public class SearchOrganisationFormDialog : BaseDialog
    {
        private AndroidTextField _txtOrganisationName;

        protected override int DialogLayoutResId => Resource.Layout.dialog_search_organisation;

        /// <summary>
        /// Read straight from the field, so it is the text shown when the button was pressed.
        /// </summary>
        public string OrganizationName => _txtOrganisationName.Input;

        protected SearchOrganisationFormDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SearchOrganisationFormDialog(Context context) : base(context)
        {
        }

        public SearchOrganisationFormDialog(Context context, int theme) : base(context, theme)
        {
        }

        protected override void InitializeDialog(View dialogView)
        {
            dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_title).Text = StringResources.LabelOrganisation;
            dialogView.FindViewById<AndroidTextView>(Resource.Id.lblOrganisationName).Text = StringResources.LabelOrganisationName;

            _txtOrganisationName = dialogView.FindViewById<AndroidTextField>(Resource.Id.tfOrganisationName);
            _txtOrganisationName.InputType = InputTypes.ClassText | InputTypes.TextVariationPersonName;
            _txtOrganisationName.ImeAction = global::Android.Views.InputMethods.ImeAction.Done;

            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_positive);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btn_close);
        }

        /// <summary>
        /// Prefills the name; null shows an empty field.
        /// </summary>
        public void SetOrganizationName(string organizationName)
        {
            _txtOrganisationName.Input = organizationName ?? string.Empty;
        }

        protected override void DialogButtonClick(object sender, EventArgs e)
        {
            SoftKeyboardUtil.HideKeyboard(Context, null);
            base.DialogButtonClick(sender, e);
        }
    }
}
