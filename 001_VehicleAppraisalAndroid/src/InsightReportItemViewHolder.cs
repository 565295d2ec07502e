/*
 * Binds one insight report entry to a row, showing its VIN plus its actual and estimated prices.
 */
using Android.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class InsightReportItemViewHolder : BaseViewHolder<InsightReportContent>
    {
        AndroidTextView _lblAppraisal;
        AndroidTextView _lblAOPrice;
        AndroidTextView _lblEOPrice;

        public InsightReportItemViewHolder(global::Android.Views.View itemView)
            : base(itemView)
        {
            _lblAppraisal = itemView.FindViewById<AndroidTextView>(Resource.Id.lblInsightAppraisal);
            _lblAOPrice = itemView.FindViewById<AndroidTextView>(Resource.Id.lblInsightAOPrice);
            _lblEOPrice = itemView.FindViewById<AndroidTextView>(Resource.Id.lblInsightEOPrice);
        }

        public override void LoadData(InsightReportContent data)
        {
            // A null entry leaves the labels showing whatever text they had before.
            if (data != null)
            {
                _lblAppraisal.Text = data.Vin;
                // C0 is the current culture's currency format with no decimals. For example,
                // 12345.6 becomes $12,346 under en-US.
                _lblAOPrice.Text = data.ActualPrice.ToString("C0");
                _lblEOPrice.Text = data.EstimationPrice.ToString("C0");
            }
        }
    }
}
