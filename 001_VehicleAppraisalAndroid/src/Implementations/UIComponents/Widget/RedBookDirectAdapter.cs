using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android.Implementations.UIComponents.Widget
{
    /// <summary>
    /// Binds one vehicle found by the registration lookup: year, description and family. The
    /// selected row is drawn in the highlight colour and the medium font.
    /// </summary>
    public class RedBookDirectViewHolder : BaseViewHolder<RedBookVehicle>
    {
        private readonly TextView _tvDate;
        private readonly TextView _tvDescription;
        private readonly TextView _tvFamily;

        public RedBookDirectViewHolder(View view) : base(view)
        {
            _tvDate = view.FindViewById<TextView>(Resource.Id.tvDate);
            _tvDescription = view.FindViewById<TextView>(Resource.Id.tvDescription);
            _tvFamily = view.FindViewById<TextView>(Resource.Id.tvFamily);
        }

        public override void LoadData(RedBookVehicle data)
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

            _tvDate.Text = data.Year.ToString();
            _tvDescription.Text = data.Description;
            _tvFamily.Text = data.Family;
        }
    }

    /// <summary>
    /// Vehicles found by the registration lookup, with a single selection that the host reads
    /// from the shared result list.
    /// </summary>
    public class RedBookDirectAdapter : BaseRecyclerAdapter<RedBookDirectViewHolder, RedBookVehicle>
    {
        public RedBookDirectAdapter(List<RedBookVehicle> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }

        /// <summary>
        /// Only the row at position stays selected; an out-of-range position clears all. Every
        /// row is rebound.
        /// </summary>
        public void SetRedBookSelected(int position)
        {
            for (int i = 0; i < DataSource.Count; i++)
            {
                DataSource[i].IsSelected = i == position;
            }

            NotifyDataSetChanged();
        }
    }
}
