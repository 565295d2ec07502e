/*
 * Recycler adapter for vehicle inclusions that hands its two callbacks to each view holder it
 * creates. They are copied at creation time, so they must be assigned before the first holder is
 * made; reassigning them later does not reach existing holders.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class SettingInclusionAdapter : BaseRecyclerAdapter<SettingInclusionItemViewHolder, VehicleInclusion>
    {
        #region Events
        public Action<VehicleInclusion> OnCheckChanged;
        public Action<VehicleInclusion> OnEditClick;
        #endregion

        #region Constructors
        public SettingInclusionAdapter(List<VehicleInclusion> dataSource, int itemLayoutResId)
            : base(dataSource, itemLayoutResId)
        {
        }
        #endregion

        #region Overrided Methods
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            SettingInclusionItemViewHolder viewHolder =
                base.OnCreateViewHolder(parent, viewType) as SettingInclusionItemViewHolder;
            viewHolder.OnEditClick = OnEditClick;
            viewHolder.OnCheckChanged = OnCheckChanged;
            return viewHolder;
        }
        #endregion
    }
}
