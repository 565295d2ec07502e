/*
 * Binds the options inside one category row. It gives each option holder two callbacks, one for
 * toggling the option's status and one for opening it for editing.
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
	public class SettingOptionItemAdapter : BaseRecyclerAdapter<SettingOptionSubItemViewHolder, VehicleOptionType>
    {
        public Action<VehicleOptionType> OnOptionCheckChanged;
        public Action<VehicleOptionType> OnOptionEdit;

        public SettingOptionItemAdapter(List<VehicleOptionType> dataSource, int id) : base(dataSource, id)
        {

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var viewHolder = base.OnCreateViewHolder(parent, viewType) as SettingOptionSubItemViewHolder;
            // Both callbacks are copied at creation, so they must be assigned before rows are
            // built. SettingOptionItemViewHolder sets them in its initializer.
            viewHolder.OnOptionCheckChanged = OnOptionCheckChanged;
            viewHolder.OnOptionEdit = OnOptionEdit;
            return viewHolder;
        }
    }
}
