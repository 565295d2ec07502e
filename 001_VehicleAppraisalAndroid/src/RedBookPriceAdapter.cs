/*
 * Feeds a RecyclerView with RedBook price rows. When the list is null or empty, it shows one
 * placeholder row from recyclerview_empty_view instead. ItemCount, GetItemViewType and
 * OnCreateViewHolder share the same emptiness check, so the single placeholder position gets the
 * empty holder. SetRedBookSelected marks one row as selected and redraws every row.
 */
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;

namespace VehicleAppraisal.Android
{
    public class RedBookPriceAdapter : BaseRecyclerAdapter<RedBookPriceViewHolder, Share.RedBook>
    {
        /// <summary>
        /// Returns 1 for a null or empty list so the placeholder row appears; for example, 4 items
        /// give 4 and 0 items give 1.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (DataSource != null && DataSource.Count > 0)
                {
                    return DataSource.Count;
                }

                return 1;
            }
        }

        public RedBookPriceAdapter(List<Share.RedBook> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId) { }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (DataSource != null && DataSource.Count > 0)
            {
                return base.OnCreateViewHolder(parent, viewType);
            }

            // In the empty case, viewType is the layout resource id returned by GetItemViewType,
            // so it is inflated directly.
            View view = LayoutInflater.From(parent.Context).Inflate(viewType, parent, false);
            RedbookEmptyViewHolder viewHolder = new RedbookEmptyViewHolder(view);
            return viewHolder;
        }

        public override int GetItemViewType(int position)
        {
            if (DataSource != null && DataSource.Count > 0)
            {
                return base.GetItemViewType(position);
            }

            return Resource.Layout.recyclerview_empty_view;
        }

        /// <summary>
        /// Clears the flag on every other row, so at most one row is selected; a position outside
        /// the list clears all rows. Needs a non-null DataSource.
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
