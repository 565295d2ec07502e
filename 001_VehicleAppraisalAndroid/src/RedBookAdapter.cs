/*
 * Binds RedBook rows to a RecyclerView and shows a single placeholder row when the list is null or
 * empty. ItemCount, GetItemViewType and OnCreateViewHolder all check the same condition, so the
 * placeholder count, its view type and its holder always agree.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;

using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class RedBookAdapter: BaseRecyclerAdapter<RedBookViewHolder, RedBook>
    {
        public override int ItemCount
        {
            get
            {
                if (DataSource != null && DataSource.Count > 0)
                {
                    return DataSource.Count;
                }
                // A null or empty list still reports one item, the placeholder row.
                return 1;
            }
        }

        public RedBookAdapter(List<RedBook> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(global::Android.Views.ViewGroup parent, int viewType)
        {
            if (DataSource != null && DataSource.Count > 0)
            {
                return base.OnCreateViewHolder(parent, viewType);
            }
            else
            {
                // Here the view type is the layout id from GetItemViewType, so it can be inflated
                // directly.
                var view = global::Android.Views.LayoutInflater.From(parent.Context).Inflate(viewType, parent, false);
                RedbookEmptyViewHolder vh = new RedbookEmptyViewHolder(view);
                return vh;
            }
        }

        public override int GetItemViewType(int position)
        {
            if (DataSource != null && DataSource.Count > 0)
            {
                return base.GetItemViewType(position);
            }
            return Resource.Layout.redbook_empty_row;
        }

        /// <summary>
        /// Marks only the row at position as selected; a position outside the list clears every
        /// mark. The whole list is then redrawn so each holder restyles itself.
        /// </summary>
        public void SetRedBookSelected(int position)
        {
            for (int i = 0; i < DataSource.Count; i++)
            {
                DataSource[i].IsSelected = i == position;
            }

            NotifyDataSetChanged();
        }
    }
}
