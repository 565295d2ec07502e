/*
 * Shows one option as a radio button labelled with its description and checked when its status is
 * Enable. The radio button and an edit button forward the bound option to callbacks set by
 * SettingOptionItemAdapter.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
	public class SettingOptionSubItemViewHolder : BaseViewHolder<VehicleOptionType>
    {
        RadioButton _btnCheck;
        ImageButton _btnEdit;
        /// <summary>
        /// Set on each bind, so clicks always report the option currently shown in this reused
        /// holder.
        /// </summary>
        VehicleOptionType _vehicleOptionType;

        public Action<VehicleOptionType> OnOptionCheckChanged;
        public Action<VehicleOptionType> OnOptionEdit;

        public SettingOptionSubItemViewHolder(View itemView) : base(itemView)
        {
            _btnCheck = itemView.FindViewById<RadioButton>(Resource.Id.setting_option_item_checkbox);
            _btnEdit = itemView.FindViewById<ImageButton>(Resource.Id.setting_option_item_edit_button);

            _btnEdit.Click += (sender, e) =>
            {
                OnOptionEdit?.Invoke(_vehicleOptionType);
            };

            // The click only reports the option. Its status and the checked state change when the
            // parent flips the status and rebinds the list.
            _btnCheck.Click += (sender, e) =>
            {
                OnOptionCheckChanged?.Invoke(_vehicleOptionType);
            };
        }

        public override void LoadData(VehicleOptionType data)
        {
            // Stored before the view is updated, so the click handlers pass this option from now
            // on.
            _vehicleOptionType = data;
            _btnCheck.Text = data.Description;
            if (data.StatusId == (int)StatusType.Enable)
            {
                _btnCheck.Checked = true;
            }
            else
            {
                _btnCheck.Checked = false;
            }
        }
    }
}
