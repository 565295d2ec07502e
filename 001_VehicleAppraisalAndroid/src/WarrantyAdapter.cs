/*
 * Binds VehicleWarrantyInformation items to WarrantyItemViewHolder rows; its bind, attach and
 * detach overrides only pass straight to the base adapter.
 */
using System;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Android.Presenters;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class WarrantyAdapter : BaseRecyclerAdapter<WarrantyItemViewHolder, VehicleWarrantyInformation>
    {
        public WarrantyAdapter(List<VehicleWarrantyInformation> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId) { }

        /// <summary>
        /// Binding, click wiring on attach and unwiring on detach all come unchanged from
        /// BaseRecyclerAdapter.
        /// </summary>
        public override void OnBindViewHolder(global::Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            base.OnBindViewHolder(holder, position);
        }

        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            base.OnViewAttachedToWindow(holder);
        }

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            base.OnViewDetachedFromWindow(holder);
        }
    }
}
