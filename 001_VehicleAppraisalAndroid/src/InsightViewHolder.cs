using Android.Views;
using VehicleAppraisal.Android;
using VehicleAppraisal.Share.Extensions;

namespace VehicleAppraisal.Share.Global
{
    /// <summary>
    /// One appraisal row of the insights results: vehicle, customer, rego, date and the offer
    /// price in the adapter's currency.
    /// </summary>
    public class InsightViewHolder : BaseViewHolder<AppraisalInsight>
    {
        private readonly AndroidTextView _tvVehicleDescription;
        private readonly AndroidTextView _tvCustomerName;
        private readonly AndroidTextView _tvRego;
        private readonly AndroidTextView _tvAppraisalCreation;
        private readonly AndroidTextView _tvPrice;

        public InsightViewHolder(View itemView) : base(itemView)
        {
            _tvVehicleDescription = itemView.FindViewById<AndroidTextView>(Resource.Id.tvVehicleDescription);
            _tvCustomerName = itemView.FindViewById<AndroidTextView>(Resource.Id.tvCustomerName);
            _tvRego = itemView.FindViewById<AndroidTextView>(Resource.Id.tv_regoNumber);
            _tvAppraisalCreation = itemView.FindViewById<AndroidTextView>(Resource.Id.tvAppraisalCreation);
            _tvPrice = itemView.FindViewById<AndroidTextView>(Resource.Id.lbl_price);
        }

        public override void LoadData(AppraisalInsight data)
        {
            // Falls back to make and family when the appraisal has no description.
            _tvVehicleDescription.Text = !string.IsNullOrEmpty(data.VehicleDescription)
                ? data.VehicleDescription
                : string.Format("{0} {1}", data.Make, data.Family).Trim();
            _tvCustomerName.Text = data.CustomerName;
            _tvRego.Text = data.Rego;
            _tvAppraisalCreation.Text = data.AppraisalDate.ToString("yyyy MMMMM dd");
            // A null offer means none was entered yet, so the cell stays empty rather than 0.
            _tvPrice.Text = data.CustomerOfferPrice?.ToCurrency(CurrencySymbol) ?? string.Empty;
        }
    }
}
