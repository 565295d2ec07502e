/*
 * Binds AppraisalSearchResult rows to PendingItemViewHolder through the shared base recycler
 * adapter; its bind and window attach and detach overrides only pass straight through to the base
 * behaviour.
 */
using System.Collections.Generic;
using Android.Support.V7.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class PendingAdapter : BaseRecyclerAdapter<PendingItemViewHolder, AppraisalSearchResult>
    {
        public PendingAdapter(List<AppraisalSearchResult> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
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
