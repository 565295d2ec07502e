/*
 * Shows one row per option category in the settings list. Its one addition to the base adapter is
 * handing the edit callback to each row holder it creates.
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

namespace VehicleAppraisal.Android
{
	public class SettingOptionAdapter : BaseRecyclerAdapter<SettingOptionItemViewHolder, VehicleOptionTypeCategory>
    {
        public Action<VehicleOptionType> OnOptionEdit;

        public SettingOptionAdapter(List<VehicleOptionTypeCategory> dataSource, int id) : base(dataSource, id)
        {

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var viewHolder = base.OnCreateViewHolder(parent, viewType) as SettingOptionItemViewHolder;
            // The callback is copied when the holder is built, so OnOptionEdit must be set before
            // the list creates rows. The fragment sets it in the object initializer.
            viewHolder.OnOptionEdit = OnOptionEdit;
            return viewHolder;
        }
    }
}
