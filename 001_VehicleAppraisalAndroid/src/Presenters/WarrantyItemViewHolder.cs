using Android.Views;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android.Presenters
{
    /// <summary>
    /// One warranty row under the page's code and expiry-km headers.
    /// </summary>
    public class WarrantyItemViewHolder : BaseViewHolder<VehicleWarrantyInformation>
    {
        private readonly AndroidTextView _tvWarrantyCode;
        private readonly AndroidTextView _tvExpiryKm;

        public WarrantyItemViewHolder(View itemView) : base(itemView)
        {
            _tvWarrantyCode = itemView.FindViewById<AndroidTextView>(Resource.Id.tvWarrantyCode);
            _tvExpiryKm = itemView.FindViewById<AndroidTextView>(Resource.Id.tvExpiryKm);
        }

        public override void LoadData(VehicleWarrantyInformation data)
        {
            _tvWarrantyCode.Text = data.WarrantyCode;
            // No expiry distance shows as an empty cell, not as 0.
            _tvExpiryKm.Text = data.WarrantyExpiryKm?.ToString("N0") ?? string.Empty;
        }
    }
}
