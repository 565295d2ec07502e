/*
 * Shows VehicleShadedOutlineStyle items as hero-image rows with a checkbox, inflating
 * item_hero_image for each row. Checkbox clicks are subscribed only while a row is attached. Each
 * checkbox carries its row position. SetHeroImage moves the hero flag to one item id.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using AndroidRecyclerView = Android.Support.V7.Widget.RecyclerView;
using VehicleAppraisal.Share;
using System;

namespace VehicleAppraisal.Android
{
    public class ImagesAdapter : BaseRecyclerAdapter<ImagesItemViewHolder, VehicleShadedOutlineStyle>
    {
        public ImagesAdapter(List<VehicleShadedOutlineStyle> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {

        }

        public override void OnBindViewHolder(AndroidRecyclerView.ViewHolder holder, int position)
        {
            base.OnBindViewHolder(holder, position);

            if(holder is ImagesItemViewHolder viewHolder)
            {
                // Set on every bind because recycled holders move between positions, so the Tag
                // always holds the current row index.
                viewHolder.CbHeroImage.Tag = position;
            }
        }

        public override AndroidRecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            int layoutId = Resource.Layout.item_hero_image;
            var view = LayoutInflater.From(parent.Context).Inflate(layoutId, parent, false);
            return new ImagesItemViewHolder(view);
        }

        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            base.OnViewAttachedToWindow(holder);
            if (holder is ImagesItemViewHolder viewHolder)
            {
                // Paired with the unsubscribe in OnViewDetachedFromWindow, so a recycled holder
                // never builds up more than one click handler.
                viewHolder.CbHeroImage.Click += OnItemClicked;
            }
        }

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            base.OnViewDetachedFromWindow(holder);
            if (holder is ImagesItemViewHolder viewHolder)
            {
                viewHolder.CbHeroImage.Click -= OnItemClicked;
            }
        }

        public void SetHeroImage(int position)
        {
            var selectedItem = DataSource[position];
            foreach (var item in DataSource)
            {
                // Compares by Id, not by reference: every item that shares the selected item's Id
                // becomes hero, and all others are cleared.
                item.IsHeroImage = item.Id == selectedItem.Id;
            }

            // The whole range is refreshed because the previously checked row can be anywhere in
            // the list.
            NotifyItemRangeChanged(0, DataSource.Count);
        }
    }
}
