/*
 * Feeds AppraisalInsight items to a RecyclerView and shows a single placeholder row when the list
 * is null or empty. ItemCount, GetItemViewType and OnCreateViewHolder agree on that case: the
 * count becomes 1, the view type is the empty-cell layout id, and creation inflates that id into
 * an InsightEmptyViewHolder. OnBindViewHolder paints a striped background before handing off to
 * the base binding.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Global;

namespace VehicleAppraisal.Android
{
    public class InsightsAdapter : BaseRecyclerAdapter<InsightViewHolder, AppraisalInsight>
    {
        #region Constructor

        public InsightsAdapter(List<AppraisalInsight> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }

        #endregion

        #region Override Methods

        public override int ItemCount
        {
            get
            {
                // A null or empty source still reports one item, so the placeholder row has a slot
                // to appear in.
                if (DataSource?.Count > 0)
                {
                    return DataSource.Count;
                }
                return 1;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (DataSource?.Count > 0)
            {
                return base.OnCreateViewHolder(parent, viewType);
            }
            else
            {
                // In the empty case, viewType is the layout id returned by GetItemViewType, so it
                // can be inflated directly.
                View itemView = LayoutInflater.From(parent.Context).Inflate(viewType, parent, false);
                var viewHolder = new InsightEmptyViewHolder(itemView);
                return viewHolder;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var white = Color.White;
            var gray = Color.Rgb(231, 232, 234);

            // Tablets place two items per row and stripe them as a checkerboard: positions 0 and 3
            // are white, 1 and 2 are gray, then 4 is white again.
            if (IsTablet)
            {
                bool isDoubleColumn = (holder.AdapterPosition % 2) == 0;
                if (isDoubleColumn)
                {
                    bool isOdd = (holder.AdapterPosition / 2) % 2 == 0;
                    holder.ItemView.SetBackgroundColor(isOdd ? white : gray);
                }
                else
                {
                    bool isOdd = ((holder.AdapterPosition - 1) / 2) % 2 == 0;
                    holder.ItemView.SetBackgroundColor(isOdd ? gray : white);
                }
            }
            else
            {
                // On phones, rows simply alternate: even positions are white and odd positions are
                // gray.
                var isOdd = (holder.AdapterPosition) % 2 == 0;
                holder.ItemView.SetBackgroundColor(isOdd ? white : gray);
            }

            base.OnBindViewHolder(holder, position);
        }


        public override int GetItemViewType(int position)
        {
            if (DataSource?.Count > 0)
            {
                return base.GetItemViewType(position);
            }
            else
            {
                return Resource.Layout.cell_insight_empty;
            }
        }

        #endregion
    }
}
