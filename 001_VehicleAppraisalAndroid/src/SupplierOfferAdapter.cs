/*
 * Lists supplier offers, each row showing the offer price, the supplier's name and the status
 * text. The adapter passes its list and row layout to the base adapter. The view holder finds its
 * three labels once and fills them in LoadData.
 */
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;

namespace VehicleAppraisal.Android
{
    public class SupplierOfferAdapter : BaseRecyclerAdapter<SupplierOfferItemViewHolder, AppraisalSupplierOffer>
    {
        public SupplierOfferAdapter(List<AppraisalSupplierOffer> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }
    }

    public class SupplierOfferItemViewHolder : BaseViewHolder<AppraisalSupplierOffer>
    {
        private AndroidTextView _lblPrice;
        private AndroidTextView _lblName;
        private AndroidTextView _lblStatus;

        public SupplierOfferItemViewHolder(View itemView) : base(itemView)
        {
            _lblPrice = itemView.FindViewById<AndroidTextView>(Resource.Id.lbl_price);
            _lblName = itemView.FindViewById<AndroidTextView>(Resource.Id.lbl_name);
            _lblStatus = itemView.FindViewById<AndroidTextView>(Resource.Id.lbl_status);
        }

        public override void LoadData(AppraisalSupplierOffer offer)
        {
            // A missing or non-positive price shows only the currency symbol; OfferPrice null or 0
            // gives the symbol alone, while 2500 is formatted by ToCurrency with that symbol.
            _lblPrice.Text = offer.OfferPrice.HasValue && offer.OfferPrice.Value > 0 ? offer.OfferPrice.Value.ToCurrency(CurrencySymbol) : CurrencySymbol;
            _lblStatus.Text = offer.StatusString;
            _lblName.Text = offer.SupplierFullName;
        }
    }
}
