/*
 * Shows vehicle option categories, each row holding its own nested option list. Clicks inside
 * those nested lists become OnCheckChange, OnAddPrice and OnEditPrice events carrying the option
 * that was clicked. The nested click handler is hooked when a category row is attached, and only
 * when Editable is true. It is unhooked when the row is detached.
 */
using System;
using Android.Support.V7.Widget;
using Android.Views;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class OptionDetailListAdapter : BaseRecyclerAdapter<OptionDetailListItemViewHolder, VehicleOptionTypeCategory>
    {
        public event Action<VehicleOptionType> OnCheckChange;
        public event Action<VehicleOptionType> OnAddPrice, OnEditPrice;

        /// <summary>
        /// Fixed at construction. When false, clicks in the nested lists change no data and raise
        /// no events.
        /// </summary>
        public bool Editable { get; }

        public OptionDetailListAdapter(System.Collections.Generic.List<VehicleOptionTypeCategory> dataSource, int itemLayoutResId, bool editable) : base(dataSource, itemLayoutResId)
        {
            Editable = editable;
        }

        #region View Recycling Event

        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            base.OnViewAttachedToWindow(holder);
            var viewHolder = holder as OptionDetailListItemViewHolder;
            // The subscription goes on the nested adapter each holder owns, so it reaches every
            // option in that category.
            if (viewHolder != null && Editable)
                viewHolder.Adapter.ItemClicked += OptionDetailItemClicked;
        }

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            base.OnViewDetachedFromWindow(holder);
            var viewHolder = holder as OptionDetailListItemViewHolder;
            // No Editable check is needed here, because removing a handler that was never added
            // leaves the event unchanged.
            if (viewHolder != null)
                viewHolder.Adapter.ItemClicked -= OptionDetailItemClicked;
        }

        #endregion

        void OptionDetailItemClicked(object sender, ItemClickEventArgs<VehicleOptionType> e) {
            var view = sender as View;
            // The sender's view id selects the action. Clicks from other views fall through and
            // are ignored.
            switch (view.Id)
            {
                case Resource.Id.btn_check:
                    // The option is toggled here before the event is raised, so OnCheckChange
                    // listeners see the new IsIncluded value.
                    e.Data.IsIncluded = !e.Data.IsIncluded;
                    // Unchecking clears the description and price, so an option that is checked
                    // again starts with no price and shows the add-price button.
                    if (!e.Data.IsIncluded)
                    {
                        e.Data.OptionDescription = null;
                        e.Data.Price = null;
                    }
                    OnCheckChange?.Invoke(e.Data);
                    break;
                case Resource.Id.btn_add_price:
                    OnAddPrice?.Invoke(e.Data);
                    break;
                case Resource.Id.btn_edit_price:
                    OnEditPrice?.Invoke(e.Data);
                    break;
            }
        }
    }
}
