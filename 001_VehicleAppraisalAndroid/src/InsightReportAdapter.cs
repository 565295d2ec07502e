/*
 * Lists insight report rows and, when there are none, shows one placeholder row instead.
 * ItemCount, GetItemViewType and OnCreateViewHolder each repeat the same null-or-empty test, and
 * all three must stay in agreement for this to work.
 */
using System.Collections.Generic;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class InsightReportAdapter : BaseRecyclerAdapter<InsightReportItemViewHolder, InsightReportContent>
    {
        public override int ItemCount
        {
            get
            {
                if (DataSource != null && DataSource.Count > 0)
                {
                    return DataSource.Count;
                }

                // Reporting one item when the list is empty makes the list ask for a single
                // placeholder row.
                return 1;
            }
        }

        public InsightReportAdapter(List<InsightReportContent> dataSource, int itemLayoutResId)
            : base(dataSource, itemLayoutResId)
        {
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (DataSource != null && DataSource.Count > 0)
            {
                return base.OnCreateViewHolder(parent, viewType);
            }

            // In the empty case the view type is a layout resource id, so it is inflated directly.
            // Example: an empty list gives ItemCount 1; GetItemViewType(0) then returns
            // item_insight_appraisal_placeholder, and that layout is wrapped in
            // InsightReportEmptyViewHolder.
            var view = LayoutInflater.From(parent.Context).Inflate(viewType, parent, false);
            var emptyViewHolder = new InsightReportEmptyViewHolder(view);
            return emptyViewHolder;
        }

        public override int GetItemViewType(int position)
        {
            if (DataSource != null && DataSource.Count > 0)
            {
                return base.GetItemViewType(position);
            }

            return Resource.Layout.item_insight_appraisal_placeholder;
        }
    }
}
