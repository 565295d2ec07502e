/*
 * Binds one RedBook record to a row of five text views: description, family, manufacture start
 * year, and the average and good wholesale prices. The row's style depends on the record's
 * IsSelected flag, which the adapter sets. Selected rows use the primary red colour and a bold
 * font; other rows use dark grey and a regular font. Both styles are set explicitly on every bind
 * because holders are recycled and would otherwise keep the previous row's colour and font.
 */
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;
using ColorUtil = VehicleAppraisal.Android.ColorUtil;
using RedBook = VehicleAppraisal.Share.RedBook;

namespace VehicleAppraisal.Android
{
    public class RedBookPriceViewHolder : BaseViewHolder<RedBook>
    {
        private readonly TextView _tvDescription;
        private readonly TextView _tvFamily;
        private readonly TextView _tvYear;
        private readonly TextView _tvAvgPrice;
        private readonly TextView _tvGoodPrice;

        /// <summary>
        /// Looks up the five text views once per holder, so LoadData only assigns values. The item
        /// layout must define every id used here, or the later text assignments fail.
        /// </summary>
        public RedBookPriceViewHolder(View view) : base(view)
        {
            _tvDescription = view.FindViewById<TextView>(Resource.Id.tvItemRedbookPriceGridDescription);
            _tvFamily = view.FindViewById<TextView>(Resource.Id.tvItemRedbookPriceGridFamily);
            _tvYear = view.FindViewById<TextView>(Resource.Id.tvItemRedbookPriceGridYear);
            _tvAvgPrice = view.FindViewById<TextView>(Resource.Id.tvItemRedbookPriceGridAvgPrice);
            _tvGoodPrice = view.FindViewById<TextView>(Resource.Id.tvItemRedbookPriceGridGoodPrice);
        }

        public override void LoadData(RedBook data)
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
                _tvYear.SetTextColor(fontColor);
                _tvYear.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.BOLD);
                _tvAvgPrice.SetTextColor(fontColor);
                _tvAvgPrice.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.BOLD);
                _tvGoodPrice.SetTextColor(fontColor);
                _tvGoodPrice.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.BOLD);
            }
            else
            {
                var fontColor = ColorUtil.GetColor(ItemView.Context, Resource.Color.x_dark_grey);
                _tvDescription.SetTextColor(fontColor);
                _tvDescription.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.REGULAR);
                _tvFamily.SetTextColor(fontColor);
                _tvFamily.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.REGULAR);
                _tvYear.SetTextColor(fontColor);
                _tvYear.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.REGULAR);
                _tvAvgPrice.SetTextColor(fontColor);
                _tvAvgPrice.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.REGULAR);
                _tvGoodPrice.SetTextColor(fontColor);
                _tvGoodPrice.Typeface = FontUtil.LoadFont(ItemView.Context, FontUtil.REGULAR);
            }

            // Text is assigned after styling, on every bind, with no null check on the record.
            _tvDescription.Text = data.VehicleDescription;
            _tvFamily.Text = data.Family;
            _tvYear.Text = data.ManufactureStartYear.ToString();
            // A missing price is shown as zero in currency format with no decimals, so an absent
            // value and a real 0 look the same. The C0 format follows the current culture; for
            // example, 8999.5 becomes $9,000 under an en-AU culture.
            _tvAvgPrice.Text = data.AvgWholesalePrice.HasValue ? data.AvgWholesalePrice.Value.ToString("C0") : 0.ToString("C0");
            _tvGoodPrice.Text = data.GoodWholesalePrice.HasValue ? data.GoodWholesalePrice.Value.ToString("C0") : 0.ToString("C0");
        }
    }
}
