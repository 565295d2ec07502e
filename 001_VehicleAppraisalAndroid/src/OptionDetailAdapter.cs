/*
 * Binds a RecyclerView of vehicle options and routes clicks on each row's check, add-price and
 * edit-price buttons through the base click handling. Binding stores the row position in each
 * button's Tag. Attaching a row adds the click handler and detaching removes it. The handler reads
 * the Tag back to find the row, and redraws that row after its check button is pressed.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Widget;
using Android.Support.V7.Widget;
using VehicleAppraisal.Share;
using AndroidView = Android.Views.View;
using Java.Lang;

namespace VehicleAppraisal.Android
{
    public class OptionDetailAdapter : BaseRecyclerAdapter<OptionDetailItemViewHolder, VehicleOptionType>
    {
        OptionDetailItemViewHolder _viewHolder;

        public OptionDetailAdapter(List<VehicleOptionType> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // _viewHolder is shared by bind, attach and detach, and only holds the holder from the
            // latest of those calls.
            _viewHolder = holder as OptionDetailItemViewHolder;
            // The symbol is set before the base binding runs, so the row can format its price with
            // it.
            _viewHolder.CurrencySymbol = CurrencySymbol;
            base.OnBindViewHolder(holder, position);

            if (_viewHolder != null)
            {
                // The position is written on every bind because holders are reused for other rows,
                // so a stale Tag would point OnItemClicked at the wrong item.
                _viewHolder._btnAddPrice.Tag = position;
                _viewHolder._btnEditPrice.Tag = position;
                _viewHolder._btnCheck.Tag = position;
            }
        }

        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            base.OnViewAttachedToWindow(holder);
            _viewHolder = holder as OptionDetailItemViewHolder;

            if (_viewHolder != null)
            {
                // Pairs with the removals in OnViewDetachedFromWindow, so a recycled holder does
                // not collect a second handler each time it comes back on screen.
                _viewHolder._btnAddPrice.Click += OnItemClicked;
                _viewHolder._btnEditPrice.Click += OnItemClicked;
                _viewHolder._btnCheck.Click += OnItemClicked;
            }
        }

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            base.OnViewDetachedFromWindow(holder);
            _viewHolder = holder as OptionDetailItemViewHolder;

            if (_viewHolder != null)
            {
                _viewHolder._btnAddPrice.Click -= OnItemClicked;
                _viewHolder._btnEditPrice.Click -= OnItemClicked;
                _viewHolder._btnCheck.Click -= OnItemClicked;
            }
        }

        protected override void OnItemClicked(object sender, EventArgs e)
        {
            base.OnItemClicked(sender, e);
            var view = sender as AndroidView;

            // Relies on the Tag set in OnBindViewHolder. A button with no Tag would fail this
            // cast.
            var position = (int)view.Tag;
            var id = view.Id;

            // The base handler runs before this, so a change it leads to in the item shows when
            // NotifyItemChanged rebinds the row. Add-price and edit-price clicks do not redraw the
            // row.
            if (id == Resource.Id.btn_check)
                NotifyItemChanged(position);
        }
    }
}
