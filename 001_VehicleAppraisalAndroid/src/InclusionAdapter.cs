using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Row for one inclusion of the appraisal: the included check box, its name, its price and the
    /// button that opens the inclusion dialog.
    /// </summary>
    public class InclusionItemViewHolder : BaseViewHolder<VehicleInclusion>
    {
        private readonly CheckBox _cbIncluded;
        private readonly AndroidTextView _tvInclusionName;
        private readonly AndroidTextView _tvInclusionPrice;

        public CheckBox IncludedCheckBox => _cbIncluded;
        public View PropertyButton { get; }
        public View ClickableArea { get; }

        public InclusionItemViewHolder(View itemView) : base(itemView)
        {
            _cbIncluded = itemView.FindViewById<CheckBox>(Resource.Id.cbIncluded);
            _tvInclusionName = itemView.FindViewById<AndroidTextView>(Resource.Id.tvInclusionName);
            _tvInclusionPrice = itemView.FindViewById<AndroidTextView>(Resource.Id.tvInclusionPrice);
            PropertyButton = itemView.FindViewById(Resource.Id.btnProperty);
            ClickableArea = itemView.FindViewById(Resource.Id.viewClickableArea);
        }

        public override void LoadData(VehicleInclusion data)
        {
            // The box is redrawn from the data on every bind, so a tap only sticks once the page
            // has toggled IsIncluded and refreshed the row.
            _cbIncluded.Checked = data.IsIncluded;
            _tvInclusionName.Text = data.Description;
            // No price, or zero, leaves the cell empty.
            _tvInclusionPrice.Text = data.Price.HasValue && data.Price.Value != 0 ? data.Price.Value.ToCurrency(CurrencySymbol) : string.Empty;
        }
    }

    /// <summary>
    /// Inclusions of the appraisal. The check box, the property button and the clickable area
    /// raise ItemClicked with themselves as sender, so the page tells the three apart by view id.
    /// </summary>
    public class InclusionAdapter : BaseRecyclerAdapter<InclusionItemViewHolder, VehicleInclusion>
    {
        public InclusionAdapter(List<VehicleInclusion> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            base.OnBindViewHolder(holder, position);

            // OnItemClicked reads the row position from the sender's tag, so each clickable child
            // carries it as the row view does.
            if (holder is InclusionItemViewHolder viewHolder)
            {
                viewHolder.IncludedCheckBox.Tag = position;
                viewHolder.PropertyButton.Tag = position;
                viewHolder.ClickableArea.Tag = position;
            }
        }

        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            base.OnViewAttachedToWindow(holder);

            // Hooked on attach and unhooked on detach like the row click in the base adapter, so
            // a view never holds two subscriptions.
            if (holder is InclusionItemViewHolder viewHolder)
            {
                viewHolder.IncludedCheckBox.Click += OnItemClicked;
                viewHolder.PropertyButton.Click += OnItemClicked;
                viewHolder.ClickableArea.Click += OnItemClicked;
            }
        }

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            base.OnViewDetachedFromWindow(holder);

            if (holder is InclusionItemViewHolder viewHolder)
            {
                viewHolder.IncludedCheckBox.Click -= OnItemClicked;
                viewHolder.PropertyButton.Click -= OnItemClicked;
                viewHolder.ClickableArea.Click -= OnItemClicked;
            }
        }
    }
}
