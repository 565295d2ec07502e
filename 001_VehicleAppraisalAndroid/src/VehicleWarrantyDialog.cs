/*
 * Edits one vehicle warranty held in AppraisalInstance.Instance.VehicleWarrantyInformation.
 * OnStart loads the warranty list from WarrantySB, narrows it to entries that have no make or
 * match the vehicle's make, and fills the form from the shared record; picking a code copies that
 * code's description. DialogButtonClick handles three buttons: close passes through, remove
 * deletes the matching entry from the vehicle's warranties and clears the shared record, and OK
 * checks four fields before writing them back into the record. _warrantyList is used both for the
 * dropdown and for the OK lookup by position, so the two must stay in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.ShareBusiness;
using VehicleAppraisal.Share.Localization;
using VehicleWarrantyStatus = VehicleAppraisal.Share.StatusInt;
using Android.Text;

namespace VehicleAppraisal.Android
{
    public class VehicleWarrantyDialog : BaseDialog
    {
        private AndroidTextField _txtDescription;
        private AndroidTextField _txtExpiryKm;
        private DateTextField _txtExpiryDate;
        private AutoCompleteTextField _txtWanrrantyCode;
        private Switch _switchTrasferable;
        private Switch _switchStatus;
        /// <summary>
        /// Filtered warranty list; the dropdown adapter is built from it in the same order, so
        /// SelectedItemPosition indexes straight into it.
        /// </summary>
        private List<VehicleWarranty> _warrantyList;

        public IVehicleWarrantyShareBusiness WarrantySB { get; set; }

        protected override int DialogLayoutResId => Resource.Layout.dialog_vehicle_warranty_info;

        /// <summary>
        /// JNI constructor used by Xamarin.Android when it wraps an existing Java object in a
        /// managed peer.
        /// </summary>
        protected VehicleWarrantyDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public VehicleWarrantyDialog(Context context) : base(context) { }

        public VehicleWarrantyDialog(Context context, int theme) : base(context, theme) { }

        protected override void InitializeDialog(View dialogView)
        {
            dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_warranty_code_label).Text = StringResources.LableWarrantyCode;
            _txtWanrrantyCode = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.atxt_warranty_code_value);

            dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_description_label).Text = StringResources.Description;
            _txtDescription = dialogView.FindViewById<AndroidTextField>(Resource.Id.txt_description_value);
            _txtDescription.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;

            dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_warranty_expiry_date_label).Text = StringResources.LabelWarrantyExpiryDate;
            _txtExpiryDate = dialogView.FindViewById<DateTextField>(Resource.Id.dtxt_warranty_expiry_date);
            // The date field shows day/month/year.
            _txtExpiryDate.Format = "dd/MM/yyyy";

            dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_expiry_km_label).Text = StringResources.LableExpiryKm;
            _txtExpiryKm = dialogView.FindViewById<AndroidTextField>(Resource.Id.txt_expiry_km_value);
            // Numeric keyboard, because the value is later parsed with int.Parse.
            _txtExpiryKm.InputType = InputTypes.ClassNumber;

            dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_transferable_label).Text = StringResources.LableTransferable;
            _switchTrasferable = dialogView.FindViewById<Switch>(Resource.Id.switch_transferable);

            dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_status_label).Text = StringResources.LableStatus;
            _switchStatus = dialogView.FindViewById<Switch>(Resource.Id.switch_status);


            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btn_close);
            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_positive);
            // The remove button comes from the base dialog and is hidden in OnStart for warranties
            // being added.
            _btnRemove = dialogView.FindViewById<ImageButton>(Resource.Id.btn_remove);
            _btnPositive.Text = StringResources.ButtonOk;
        }

        protected override async void OnStart()
        {
            base.OnStart();

            // Paired with the unsubscribe in OnStop.
            _txtWanrrantyCode.ItemClick += WanrrantyCode_Click;
            // The shared record must be set before the dialog starts; it is dereferenced with no
            // null check.
            var vehicleWarranty = AppraisalInstance.Instance.VehicleWarrantyInformation;
            if (vehicleWarranty.IsAdd)
            {
                _btnRemove.Visibility = ViewStates.Gone;
            }
            string description = string.Empty;
            // The form fields below are filled only after this list arrives.
            _warrantyList = await WarrantySB.GetWarrantyList();
            if (AppraisalInstance.Instance.Vehicle != null)
            {
                if (AppraisalInstance.Instance.Vehicle.Make.HasValue)
                {
                    // With a vehicle make of 5, entries with no MakeId or MakeId 5 are kept and an
                    // entry with MakeId 7 is dropped; with no vehicle or no make, the full list is
                    // kept.
                    _warrantyList = _warrantyList.Where(x => (!x.MakeId.HasValue || x.MakeId.HasValue && x.MakeId.Value == AppraisalInstance.Instance.Vehicle.Make.Value)).ToList();
                }
            }
            _txtWanrrantyCode.SetAdapter(_warrantyList.ToList<IDropDownItem>());
            if (!string.IsNullOrEmpty(vehicleWarranty.WarrantyCode))
            {
                _txtWanrrantyCode.Input = vehicleWarranty.WarrantyCode;
                // Matching ignores case, so a stored code "abc" selects list entry "ABC". With no
                // match, the text is shown but no position is selected.
                var selectedIndex = _warrantyList.FindIndex(x => x.WarrantyCode.Equals(vehicleWarranty.WarrantyCode, StringComparison.OrdinalIgnoreCase));
                if (selectedIndex >= 0)
                {
                    _txtWanrrantyCode.SelectedItemPosition = selectedIndex;
                    description = (_warrantyList[selectedIndex]).Description;
                }
            }

            // A stored description wins; the matched entry's description fills in only when the
            // stored one is empty.
            _txtDescription.Input =string.IsNullOrEmpty(vehicleWarranty.Description) ?  description : vehicleWarranty.Description;
            _txtExpiryDate.Date = vehicleWarranty.WarrantyExpiryDate.HasValue ? vehicleWarranty.WarrantyExpiryDate.Value : (DateTime?)null;
            _txtExpiryKm.Input = vehicleWarranty.WarrantyExpiryKm.HasValue ? vehicleWarranty.WarrantyExpiryKm.Value.ToString() : "";
            // The switch is on only for the Active status id; any other id shows as off and is
            // saved as Inactive.
            _switchStatus.Checked = vehicleWarranty.StatusId == (int)VehicleWarrantyStatus.Active;
            _switchTrasferable.Checked = vehicleWarranty.IsTransferable;
        }

        private void WanrrantyCode_Click(object sender, DropDownItemClickEventArgs e)
        {
            var item = e.Item as VehicleWarranty;
            // Each pick overwrites the description, replacing anything the user typed.
            _txtDescription.Input = item.Description;
        }

        protected override void OnStop()
        {
            base.OnStop();
            _txtWanrrantyCode.ItemClick -= WanrrantyCode_Click;
        }

        /// <summary>
        /// Close is checked first, then remove, then OK; OK with no listener does nothing and
        /// leaves the dialog open.
        /// </summary>
        protected override void DialogButtonClick(object sender, EventArgs e)
        {
            var clickedView = sender as View;
            if (clickedView?.Id == _btnClose.Id)
            {
                base.DialogButtonClick(sender, e);
            }
            else if (clickedView?.Id == _btnRemove.Id)
            {
                // Because && binds tighter than ||, a saved warranty matches on a non-zero Id and
                // an unsaved one on a non-zero NewId. For example, a record with Id 0 and NewId 3
                // removes the entry whose NewId is 3. Only the first match is removed.
                var removedIndex = AppraisalInstance.Instance.Vehicle.VehicleWarranties.FindIndex(f => AppraisalInstance.Instance.VehicleWarrantyInformation.Id != 0 && f.Id == AppraisalInstance.Instance.VehicleWarrantyInformation.Id || f.NewId != 0 && f.NewId == AppraisalInstance.Instance.VehicleWarrantyInformation.NewId);
                if (removedIndex > -1)
                {
                    AppraisalInstance.Instance.Vehicle.VehicleWarranties.RemoveAt(removedIndex);
                }
                // The shared record is cleared whether or not an entry was found.
                AppraisalInstance.Instance.VehicleWarrantyInformation = null;
                base.DialogButtonClick(sender, e);
            }
            else if (clickedView?.Id == _btnPositive.Id && _positiveButtonListener != null)
            {
                SoftKeyboardUtil.HideKeyboard(Context);

                var selectedIndex = _txtWanrrantyCode.SelectedItemPosition;
                // The code comes from the selected list position, not the typed text, so text
                // typed without picking an item yields an empty code and fails the check below.
                var warrantyCode = selectedIndex >= 0 ? _warrantyList[selectedIndex]?.WarrantyCode : string.Empty;

                // All four checks run, so every missing field shows its error at once.
                var isValid = true;
                if (string.IsNullOrEmpty(warrantyCode))
                {
                    isValid = false;
                    _txtWanrrantyCode.Error = StringResources.ErrorWarrantyCodeRequired;
                }
                if (string.IsNullOrEmpty(_txtDescription.Input))
                {
                    isValid = false;
                    _txtDescription.Error = StringResources.ErrorDescriptionRequired;
                }
                if (!_txtExpiryDate.Date.HasValue)
                {
                    isValid = false;
                    _txtExpiryDate.Error = StringResources.ErrorExpityDateRequired;
                }
                if (string.IsNullOrEmpty(_txtExpiryKm.Input))
                {
                    isValid = false;
                    _txtExpiryKm.Error = StringResources.ErrorExpiryKmRequired;
                }
                if (isValid)
                {
                    // Values are written into the shared instance only after every check passes,
                    // so a refused edit leaves the warranty as it was.
                    var warranty = AppraisalInstance.Instance.VehicleWarrantyInformation ?? new VehicleWarrantyInformation();
                    warranty.WarrantyCode = warrantyCode;
                    warranty.IsTransferable = _switchTrasferable.Checked;
                    // The switch maps back to the two status ids used when loading.
                    warranty.StatusId = _switchStatus.Checked ? (int)VehicleWarrantyStatus.Active : (int)VehicleWarrantyStatus.Inactive;
                    warranty.WarrantyExpiryKm = string.IsNullOrEmpty(_txtExpiryKm.Input) ? (int?)null : int.Parse(_txtExpiryKm.Input);
                    warranty.WarrantyExpiryDate = _txtExpiryDate.Date;
                    warranty.Description = _txtDescription.Input;
                    // The record is marked as no longer new, so reopening it shows the remove
                    // button.
                    warranty.IsAdd = false;
                    base.DialogButtonClick(sender, e);
                }
            }
        }
    }
}
