/*
 * Collects the inputs for a VIN-link lookup. InitializeDialog finds and sets up the fields once.
 * OnStart hooks the make-selection and background-touch handlers, loads the makes from the owner
 * activity's database storage into the make drop-down, and refills the form from
 * AppraisalInstance.Instance.VinLinkSearchModel. OnStop unhooks the same handlers, so each start
 * and stop pair leaves one subscription per view. On the positive button, DialogButtonClick checks
 * that a make is chosen and replaces the shared search model before the base class handles the
 * click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android.Implementations.UIComponents.Dialog
{
    /// <summary>
    /// Collects make, VIN and rego for a VIN-link lookup and stores them in
    /// AppraisalInstance.Instance.VinLinkSearchModel, which the host sends when the positive button
    /// is pressed. The makes come from the list cached in local storage.
    /// </summary>
    public class VinLinkDialog : BaseDialog
    {
        private AutoCompleteTextField _tfMake;
        private AndroidTextField _tfVin;
        private AndroidTextField _tfRego;
        private RelativeLayout _vinlinkRelativeContainer;
        private LinearLayout _vinlinkLinearContainer;

        protected override int DialogLayoutResId => Resource.Layout.dialog_vin_link;

        protected VinLinkDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public VinLinkDialog(Context context) : base(context)
        {
        }

        public VinLinkDialog(Context context, int theme) : base(context, theme)
        {
        }

        protected override void InitializeDialog(View dialogView)
        {
            AndroidTextView tvDialogTitle = dialogView.FindViewById<AndroidTextView>(Resource.Id.dialogTitle);
            tvDialogTitle.Text = StringResources.DialogTitleVinLink;
            tvDialogTitle.Typeface = FontUtil.LoadFont(Context, FontUtil.FontHeavy);

            dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.tvMake).SetTextMandatory(StringResources.LabelMake);
            dialogView.FindViewById<AndroidTextView>(Resource.Id.tvVin).Text = StringResources.LabelVin;
            dialogView.FindViewById<AndroidTextView>(Resource.Id.tvRego).Text = StringResources.LabelRego;

            _tfMake = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.tfMake);
            // Make capitalises each word, while VIN and rego below capitalise every character.
            _tfMake.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;

            _tfVin = dialogView.FindViewById<AndroidTextField>(Resource.Id.txtVin);
            _tfVin.InputType = InputTypes.ClassText | InputTypes.TextFlagCapCharacters;
            // Next moves the keyboard from VIN on to rego, and Done on rego ends the input.
            _tfVin.ImeAction = global::Android.Views.InputMethods.ImeAction.Next;

            _tfRego = dialogView.FindViewById<AndroidTextField>(Resource.Id.txtRego);
            _tfRego.InputType = InputTypes.ClassText | InputTypes.TextFlagCapCharacters;
            _tfRego.ImeAction = global::Android.Views.InputMethods.ImeAction.Done;

            // The touch handlers in OnStart and OnStop null-check both containers, so a layout
            // with only one of them still works.
            _vinlinkRelativeContainer = dialogView.FindViewById<RelativeLayout>(Resource.Id.vinlinkRelativeContainer);
            _vinlinkLinearContainer = dialogView.FindViewById<LinearLayout>(Resource.Id.vinlinkLinearContainer);

            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btnPositive);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btnClose);
        }

        /// <summary>
        /// async void as a lifecycle override. The form is refilled from the previous search, if
        /// any, once the makes are loaded.
        /// </summary>
        protected override async void OnStart()
        {
            base.OnStart();

            _tfMake.ItemClick += OnMakeItemClick;

            if (_vinlinkRelativeContainer != null)
            {
                _vinlinkRelativeContainer.Touch += VinLinkContainerOnTouch;
            }

            if (_vinlinkLinearContainer != null)
            {
                _vinlinkLinearContainer.Touch += VinLinkContainerOnTouch;
            }

            // Make text and error are cleared on each start, before the makes load, so a reopened
            // dialog shows no leftover typing or error from the last time.
            _tfMake.Input = string.Empty;
            _tfMake.Error = null;

            List<VinLinkMake> makes = null;
            // When the owner is not a MainActivity, makes stays null and SetAdapter is given null.
            var mainActivity = OwnerActivity as MainActivity;
            if (mainActivity != null)
            {
                makes = await mainActivity.DatabaseStorage.GetAll<VinLinkMake>();
            }
            _tfMake.SetAdapter(makes?.ToList<IDropDownItem>());

            VinLinkSearchModel previousSearch = AppraisalInstance.Instance.VinLinkSearchModel;
            if (previousSearch != null)
            {
                // FindIndex gives -1 when the stored MakeId is not among the loaded makes, and ??
                // -1 covers a null DataSource; either way -1 is passed as the selected position.
                int makeIndex = _tfMake.DataSource?.FindIndex(make => ((VinLinkMake)make).MakeId == previousSearch.MakeId) ?? -1;
                _tfMake.SelectedItemPosition = makeIndex;
                // A stored null VIN or rego is shown as an empty field.
                _tfVin.Input = previousSearch.Vin ?? string.Empty;
                _tfRego.Input = previousSearch.Rego ?? string.Empty;
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
            _tfMake.ItemClick -= OnMakeItemClick;

            if (_vinlinkRelativeContainer != null)
            {
                _vinlinkRelativeContainer.Touch -= VinLinkContainerOnTouch;
            }

            if (_vinlinkLinearContainer != null)
            {
                _vinlinkLinearContainer.Touch -= VinLinkContainerOnTouch;
            }
        }

        /// <summary>
        /// Touching the form background takes focus off make, which closes its list.
        /// </summary>
        private void VinLinkContainerOnTouch(object sender, View.TouchEventArgs touchEventArgs)
        {
            if (_tfMake.HasFocus)
            {
                _tfMake.ClearFocus();
            }
        }

        private void OnMakeItemClick(object sender, DropDownItemClickEventArgs e)
        {
            // Choosing a make clears the required-make error set by DialogButtonClick.
            _tfMake.Error = null;
        }

        /// <summary>
        /// Make is the only required field. The model is stored before the listener runs, so the
        /// host sends the values shown in the form.
        /// </summary>
        protected override void DialogButtonClick(object sender, EventArgs e)
        {
            // The keyboard is hidden for every button, the close button included.
            SoftKeyboardUtil.HideKeyboard(Context, null);

            var view = sender as View;
            // Only the positive button validates and stores the model, and only when a listener is
            // set; any other click goes straight to the base handler.
            if (view != null && _btnPositive != null && view.Id == _btnPositive.Id && _positiveButtonListener != null)
            {
                var make = _tfMake.SelectedItem as VinLinkMake;
                if (make == null)
                {
                    _tfMake.Error = StringResources.ErrorVehicleMakeRequired;
                    // Returning here skips base.DialogButtonClick, so the listener does not run
                    // until a make is chosen.
                    return;
                }

                // A new model replaces the previous search. VIN and rego are trimmed, so " ABC123
                // " is stored as "ABC123", and a null input stays null.
                AppraisalInstance.Instance.VinLinkSearchModel = new VinLinkSearchModel
                {
                    MakeId = make.MakeId,
                    Vin = _tfVin.Input?.Trim(),
                    Rego = _tfRego.Input?.Trim()
                };
            }

            // Reached by every click except a positive click with no make chosen.
            base.DialogButtonClick(sender, e);
        }
    }
}
