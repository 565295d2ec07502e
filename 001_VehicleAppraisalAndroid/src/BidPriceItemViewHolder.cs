/*
 * Shows one supplier offer as a row of price, supplier name and status text. The constructor looks
 * up the three text views once, and LoadData refills them each time an offer is bound to the row.
 */
using Android.Views;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;

namespace VehicleAppraisal.Android
{
    public class BidPriceItemViewHolder : BaseViewHolder<AppraisalSupplierOffer>
    {
        private AndroidTextView _tvPrice;
        private AndroidTextView _tvName;
        private AndroidTextView _tvStatus;

        public BidPriceItemViewHolder(View itemView) : base(itemView)
        {
            _tvPrice = itemView.FindViewById<AndroidTextView>(Resource.Id.tvPrice);
            _tvName = itemView.FindViewById<AndroidTextView>(Resource.Id.lblName);
            _tvStatus = itemView.FindViewById<AndroidTextView>(Resource.Id.tvStatus);
        }

        public override void LoadData(AppraisalSupplierOffer offer)
        {
            // A null OfferPrice shows the currency symbol followed by a bare 0, not the ToCurrency
            // format.
            _tvPrice.Text = offer.OfferPrice != null ? offer.OfferPrice.Value.ToCurrency(CurrencySymbol) : CurrencySymbol + 0.ToString();
            _tvStatus.Text = offer.StatusString;
            _tvName.Text = offer.SupplierFullName;
        }
    }
}
