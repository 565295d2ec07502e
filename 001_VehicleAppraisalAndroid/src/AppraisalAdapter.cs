/*
 * Wraps a list of appraisal search results for a RecyclerView and shows a single empty-state row
 * when the list is null or empty. The view type doubles as a layout resource id, so the empty
 * row's type is the empty_view layout itself.
 */
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class AppraisalAdapter: BaseRecyclerAdapter<AppraisalItemViewHolder, AppraisalSearchResult>
    {
        public override int ItemCount
        {
            get
            {
                if (DataSource?.Count > 0)
                    return DataSource.Count;

                // An empty or null list still reports one item so the empty-state row has a
                // position; for example, 0 results gives an ItemCount of 1.
                return 1;
            }
        }

        public AppraisalAdapter(List<AppraisalSearchResult> dataSource, int itemLayoutResId): base(dataSource, itemLayoutResId)
        {
        }


        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (DataSource?.Count > 0)
                return base.OnCreateViewHolder(parent, viewType);
            else
            {
                View v = LayoutInflater.From(parent.Context).Inflate(viewType, parent, false);
                InsightEmptyViewHolder viewHolder = new InsightEmptyViewHolder(v);
                return viewHolder;
            }
        }

        public override int GetItemViewType(int position)
        {
            if (DataSource?.Count > 0)
                return base.GetItemViewType(position);

            return Resource.Layout.empty_view;
        }
    }
}
