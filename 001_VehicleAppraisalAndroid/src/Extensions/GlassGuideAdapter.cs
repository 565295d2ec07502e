using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android.Extensions
{
    /// <summary>
    /// Binds one vehicle-guide model row: year, description and family. The selected row is drawn
    /// in the highlight colour and the medium font.
    /// </summary>
    public class GlassGuideViewHolder : BaseViewHolder<GlassGuide>
    {
        private readonly TextView _tvDate;
        private readonly TextView _tvDescription;
        private readonly TextView _tvFamily;

        public GlassGuideViewHolder(View view) : base(view)
        {
            _tvDate = view.FindViewById<TextView>(Resource.Id.tvDate);
            _tvDescription = view.FindViewById<TextView>(Resource.Id.tvDescription);
            _tvFamily = view.FindViewById<TextView>(Resource.Id.tvFamily);
        }

        public override void LoadData(GlassGuide data)
        {
            // Both states set colour and font on every view, because a rebound row keeps the
            // previous row's styling.
            var color = ColorUtil.GetColor(ItemView.Context, data.IsSelected ? Resource.Color.bottom_bar_text_selected : Resource.Color.appTextColor);
            var typeface = FontUtil.LoadFont(ItemView.Context, data.IsSelected ? AppFont.ProductSansMedium : AppFont.ProductSansLight);
            foreach (var textView in new[] { _tvDate, _tvDescription, _tvFamily })
            {
                textView.SetTextColor(color);
                textView.Typeface = typeface;
            }

            _tvDate.Text = data.ManufactureYear.ToString();
            _tvDescription.Text = data.VehicleDescription;
            _tvFamily.Text = data.FamilyDescription;
        }
    }

    /// <summary>
    /// Model rows from the vehicle guide with a single selection; further pages are appended
    /// through the base adapter's load-more support.
    /// </summary>
    public class GlassGuideAdapter : BaseRecyclerAdapter<GlassGuideViewHolder, GlassGuide>
    {
        public GlassGuideAdapter(List<GlassGuide> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }

        /// <summary>
        /// Only the row at position stays selected; an out-of-range position clears all. Every
        /// row is rebound.
        /// </summary>
        public void SetGlassGuideSelected(int position)
        {
            for (int i = 0; i < DataSource.Count; i++)
            {
                DataSource[i].IsSelected = i == position;
            }

            NotifyDataSetChanged();
        }
    }
}
