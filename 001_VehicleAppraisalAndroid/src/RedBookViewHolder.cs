/*
 * Holds the date, description and family views of one RedBook row and fills them from a RedBook. A
 * selected row uses the selected colour and the medium font; any other row uses the default colour
 * and the light font.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class RedBookViewHolder: BaseViewHolder<RedBook>
    {
        private readonly TextView _tvDate;
        private readonly TextView _tvDescription;
        private readonly TextView _tvFamily;

        public RedBookViewHolder(View view) : base(view)
        {
            _tvDate = view.FindViewById<TextView>(Resource.Id.tvDate);
            _tvDescription = view.FindViewById<TextView>(Resource.Id.tvDescription);
            _tvFamily = view.FindViewById<TextView>(Resource.Id.tvFamily);
        }

        /// <summary>
        /// Both branches set the colour and font on all three views. A recycled holder would
        /// otherwise keep the selected style of the row it showed before.
        /// </summary>
        public override void LoadData(RedBook data)
        {
            if (data.IsSelected)
            {
                Color selectedTextColor = ColorUtil.GetColor(ItemView.Context, Resource.Color.bottom_bar_text_selected);

                _tvDate.SetTextColor(selectedTextColor);
                _tvDate.Typeface = FontUtil.LoadFont(ItemView.Context, AppFont.ProductSansMedium);
                _tvDescription.SetTextColor(selectedTextColor);
                _tvDescription.Typeface = FontUtil.LoadFont(ItemView.Context, AppFont.ProductSansMedium);
                _tvFamily.SetTextColor(selectedTextColor);
                _tvFamily.Typeface = FontUtil.LoadFont(ItemView.Context, AppFont.ProductSansMedium);
            }
            else
            {
                Color defaultColor = ColorUtil.GetColor(ItemView.Context, Resource.Color.appTextColor);

                _tvDate.SetTextColor(defaultColor);
                _tvDate.Typeface = FontUtil.LoadFont(ItemView.Context, AppFont.ProductSansLight);
                _tvDescription.SetTextColor(defaultColor);
                _tvDescription.Typeface = FontUtil.LoadFont(ItemView.Context, AppFont.ProductSansLight);
                _tvFamily.SetTextColor(defaultColor);
                _tvFamily.Typeface = FontUtil.LoadFont(ItemView.Context, AppFont.ProductSansLight);
            }

            // Shows the manufacture start year as plain digits.
            _tvDate.Text = data.ManufactureStartYear.ToString();
            _tvDescription.Text = data.VehicleDescription;
            _tvFamily.Text = data.Family;
        }
    }
}
