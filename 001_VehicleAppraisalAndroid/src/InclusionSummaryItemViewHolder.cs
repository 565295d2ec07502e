/*
 * Finds the three text views of one inclusion row once, in the constructor, and refills them from
 * an AppraisalInclusionSummary on each LoadData call.
 */
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;

namespace VehicleAppraisal.Android
{
    public class InclusionSummaryItemViewHolder : BaseViewHolder<AppraisalInclusionSummary>
    {
        private readonly TextView _tvInclusionName;
        private readonly TextView _tvDescription;
        private readonly TextView _tvPrice;

        public InclusionSummaryItemViewHolder(View view) : base(view)
        {
            _tvInclusionName = view.FindViewById<TextView>(Resource.Id.tvInclusionName);
            _tvDescription = view.FindViewById<TextView>(Resource.Id.tvDescription);
            _tvPrice = view.FindViewById<TextView>(Resource.Id.tvPrice);
        }

        public override void LoadData(AppraisalInclusionSummary inclusion)
        {
            _tvInclusionName.Text = inclusion.InclusionName;
            _tvDescription.Text = inclusion.Description;
            // The price column shows Cost as it is, without the negation used for damage rows, so
            // a Cost of 250 is formatted as 250 with the base CurrencySymbol.
            _tvPrice.Text = inclusion.Cost.ToCurrency(CurrencySymbol);
        }
    }
}
