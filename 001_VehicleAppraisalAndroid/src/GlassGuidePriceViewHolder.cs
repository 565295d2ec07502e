/*
 * Binds one GlassGuide record to a row of five text views: description, family, manufacture year,
 * and the below- and above-average prices. The row's style depends on the record's IsSelected
 * flag, which the adapter sets. Selected rows use the primary red colour and a bold font; other
 * rows use dark grey and a regular font. Both styles are set explicitly on every bind because
 * holders are recycled and would otherwise keep the previous row's colour and font.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;
using ColorUtil = VehicleAppraisal.Android.ColorUtil;

namespace VehicleAppraisal.Android
{
    public class GlassGuidePriceViewHolder : BaseViewHolder<GlassGuide>
    {
        private readonly TextView _tvDescription;
        private readonly TextView _tvFamily;
        private readonly TextView _tvDate;
        private readonly TextView _tvBelowAvgPrice;
        private readonly TextView _tvAboveAvgPrice;

        /// <summary>
        /// Looks up the five text views once per holder, so LoadData only assigns values. The item
        /// layout must define every id used here, or the later text assignments fail.
        /// </summary>
        public GlassGuidePriceViewHolder(View view) : base(view)
        {
            _tvDescription = view.FindViewById<TextView>(Resource.Id.tvItemRedbookPriceGridDescription);
            _tvFamily = view.FindViewById<TextView>(Resource.Id.tvItemRedbookPriceGridFamily);
            _tvDate = view.FindViewById<TextView>(Resource.Id.tvItemGlassGuidePriceGridDate);
            _tvBelowAvgPrice = view.FindViewById<TextView>(Resource.Id.tvItemGlassGuidePriceGridBelowAvgPrice);
            _tvAboveAvgPrice = view.FindViewById<TextView>(Resource.Id.tvItemGlassGuidePriceGridAboveAvgPrice);
        }

        public override void LoadData(GlassGuide data)
        {
            // Both branches restyle all five views, so a row that was selected earlier returns to
            // the unselected look after rebinding.
            if (data.IsSelected)
            {
                var fontColor = ColorUtil.GetColor(ItemView.Context, Resource.Color.primary_red);

                _tvDescription.SetTextColor(fontColor);
                _tvDescription.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.BOLD);
                _tvFamily.SetTextColor(fontColor);
                _tvFamily.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.BOLD);
                _tvDate.SetTextColor(fontColor);
                _tvDate.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.BOLD);
                _tvBelowAvgPrice.SetTextColor(fontColor);
                _tvBelowAvgPrice.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.BOLD);
                _tvAboveAvgPrice.SetTextColor(fontColor);
                _tvAboveAvgPrice.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.BOLD);
            }
            else
            {
                var fontColor = ColorUtil.GetColor(ItemView.Context, Resource.Color.x_dark_grey);
                _tvDescription.SetTextColor(fontColor);
                _tvDescription.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.REGULAR);
                _tvFamily.SetTextColor(fontColor);
                _tvFamily.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.REGULAR);
                _tvDate.SetTextColor(fontColor);
                _tvDate.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.REGULAR);
                _tvBelowAvgPrice.SetTextColor(fontColor);
                _tvBelowAvgPrice.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.REGULAR);
                _tvAboveAvgPrice.SetTextColor(fontColor);
                _tvAboveAvgPrice.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.REGULAR);
            }

            // Text is assigned after styling, on every bind, with no null check on the record.
            _tvDescription.Text = data.VehicleDescription;
            _tvFamily.Text = data.FamilyDescription;
            _tvDate.Text = data.ManufactureYear.ToString();
            // A missing price is shown as zero in currency format with no decimals, so an absent
            // value and a real 0 look the same. The C0 format follows the current culture; for
            // example, 12345.6 becomes $12,346 under an en-AU culture.
            _tvBelowAvgPrice.Text = data.BelowAvgPrice.HasValue ? data.BelowAvgPrice.Value.ToString("C0") : 0.ToString("C0");
            _tvAboveAvgPrice.Text = data.AboveAvgPrice.HasValue ? data.AboveAvgPrice.Value.ToString("C0") : 0.ToString("C0");
        }
    }
}
