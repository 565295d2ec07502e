/*
 * Finds the three text views of one option row once, in the constructor, and refills them from an
 * AppraisalOptionSummary on each LoadData call.
 */
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;

namespace VehicleAppraisal.Android
{
    public class OptionSummaryItemViewHolder : BaseViewHolder<AppraisalOptionSummary>
    {
        private readonly TextView _tvOptionName;
        private readonly TextView _tvDescription;
        private readonly TextView _tvPrice;

        public OptionSummaryItemViewHolder(View view) : base(view)
        {
            _tvOptionName = view.FindViewById<TextView>(Resource.Id.tvOptionName);
            _tvDescription = view.FindViewById<TextView>(Resource.Id.tvDescription);
            _tvPrice = view.FindViewById<TextView>(Resource.Id.tvPrice);
        }

        public override void LoadData(AppraisalOptionSummary option)
        {
            _tvOptionName.Text = option.OptionName;
            _tvDescription.Text = option.Description;
            // Cost is shown unchanged, unlike damage rows, so a Cost of 120 is formatted as 120
            // with the base CurrencySymbol.
            _tvPrice.Text = option.Cost.ToCurrency(CurrencySymbol);
        }
    }
}
