/*
 * Shows one category row: its title plus a nested vertical list of that category's options. Option
 * toggles are handled here by flipping the option's status. Edit requests are passed up to
 * OnOptionEdit, which SettingOptionAdapter sets from the fragment.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Android.Screens.Setting.Option;
using Android.Content.Res;

namespace VehicleAppraisal.Android
{
	public class SettingOptionItemViewHolder : BaseViewHolder<VehicleOptionTypeCategory>
    {
        AndroidTextView _lblOption;
        AndroidRecyclerView _rvOptionItem;
        SettingOptionItemAdapter _adapter;

        public Action<VehicleOptionTypeCategory> OnCategoryCheckChanged;
        public Action<VehicleOptionType> OnOptionCheckChanged;
        public Action<VehicleOptionType> OnOptionEdit;

        public SettingOptionItemViewHolder(View itemView) : base(itemView)
        {
            _lblOption = itemView.FindViewById<AndroidTextView>(Resource.Id.setting_option_item_title);
            _rvOptionItem = itemView.FindViewById<AndroidRecyclerView>(Resource.Id.setting_option_item_list);
            _rvOptionItem.LayoutType = RecyclerViewType.ListVertical;
            _rvOptionItem.HasFixedSize = true;

            // One inner adapter is created per holder and reused for every category this holder
            // shows. LoadData refills it each time the row is rebound.
            _adapter = new SettingOptionItemAdapter(new List<VehicleOptionType>(), Resource.Layout.settings_option_item_apperance) { OnOptionCheckChanged = OnCheckChanged, OnOptionEdit = OnEdit };
            _rvOptionItem.SetAdapter(_adapter);
            _rvOptionItem.AddOnItemTouchListener(new CustomRecyclerTouchListener());
        }

        public override void LoadData(VehicleOptionTypeCategory data)
        {
            _lblOption.Text = data.Description;
            // The inner list is cleared before it is refilled, so a reused holder never shows the
            // previous category's options. A null or empty OptionTypeList leaves the row with no
            // options.
            _adapter.DataSource.Clear();
            if (data.OptionTypeList != null && data.OptionTypeList.Count > 0)
            {
                _adapter.DataSource.AddRange(data.OptionTypeList);
            }
            _adapter.NotifyDataSetChanged();
        }

        void OnCheckChanged(VehicleOptionType inclusion)
        {
            // Marks the option as changed before flipping its status. Any value other than Enable
            // becomes Enable. The change is made on the shared object, which the fragment's
            // snapshot later compares.
            inclusion.IsEdit = true;

            if (inclusion.StatusId == (int)StatusType.Enable)
            {
                inclusion.StatusId = (int)StatusType.Disable;
            }
            else
            {
                inclusion.StatusId = (int)StatusType.Enable;
            }
            _adapter.NotifyDataSetChanged();
        }

        void OnEdit(VehicleOptionType option)
        {
            OnOptionEdit?.Invoke(option);
        }
    }
}
