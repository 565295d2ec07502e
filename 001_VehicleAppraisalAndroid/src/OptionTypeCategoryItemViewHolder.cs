/*
 * Draws one option type category as a label styled by its IsSelected flag: white text on a filled
 * blue background when selected, and blue text on a blue outline otherwise.
 */
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class OptionTypeCategoryItemViewHolder : BaseViewHolder<VehicleOptionTypeCategory>
    {
        readonly AndroidTextView _tvDescription;

        public OptionTypeCategoryItemViewHolder(View view) : base(view)
        {
            _tvDescription = view.FindViewById<AndroidTextView>(Resource.Id.tvDescription);
        }

        public override void LoadData(VehicleOptionTypeCategory data)
        {
            _tvDescription.Text = data.Description;

            // Both branches set the colour and the background, so a recycled holder never keeps
            // the previous item's style.
            if (data.IsSelected)
            {
                _tvDescription.SetTextColor(ColorUtil.GetColor(ItemView.Context, Resource.Color.white));
                _tvDescription.SetBackgroundResource(Resource.Drawable.thinny_button_blue_background);
            }
            else
            {
                _tvDescription.SetTextColor(ColorUtil.GetColor(ItemView.Context, Resource.Color.blue));
                _tvDescription.SetBackgroundResource(Resource.Drawable.thinny_button_blue_background_border_only);
            }
        }
    }
}
