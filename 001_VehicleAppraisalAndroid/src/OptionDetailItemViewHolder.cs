/*
 * Draws one vehicle option row with a check box, a description, an optional price and either an
 * add-price or an edit-price button. An included option gets a dark gray background, white text
 * and a checked box. An excluded option gets a transparent background, gray text and an unchecked
 * box.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;

namespace VehicleAppraisal.Android
{
    public class OptionDetailItemViewHolder : BaseViewHolder<VehicleOptionType>
    {
        #region View Components
        /// <summary>
        /// The buttons are public so the adapter can set their Tag and click handlers.
        /// </summary>
        public readonly ImageButton _btnCheck;
        readonly TextView _tvDescription;
        readonly TextView _tvPrice;
        public readonly ImageButton _btnAddPrice;
        public readonly ImageButton _btnEditPrice;
        #endregion

        public OptionDetailItemViewHolder(View view) : base(view)
        {
            _btnCheck = view.FindViewById<ImageButton>(Resource.Id.btn_check);
            _tvDescription = view.FindViewById<TextView>(Resource.Id.tv_description);
            _tvPrice = view.FindViewById<TextView>(Resource.Id.tv_price);
            _btnAddPrice = view.FindViewById<ImageButton>(Resource.Id.btn_add_price);
            _btnEditPrice = view.FindViewById<ImageButton>(Resource.Id.btn_edit_price);
        }

        public override void LoadData(VehicleOptionType data)
        {
            var offLineColor = ColorUtil.GetColor(ItemView.Context, Resource.Color.gray_dark);
            _tvDescription.Text = data.Description;
            // The text, icon and button visibility are reset first because a recycled holder would
            // otherwise keep the previous option's price and buttons.
            _tvPrice.Text = string.Empty;
            _btnCheck.SetImageDrawable(null);
            // An excluded option still shows the add-price button (see the else branch), but it is
            // disabled, so only included options can get a price.
            _btnAddPrice.Enabled = data.IsIncluded;
            _btnAddPrice.Visibility = ViewStates.Gone;
            _btnEditPrice.Visibility = ViewStates.Gone;

            if (data.IsIncluded)
            {
                ItemView.SetBackgroundColor(offLineColor);
                _btnCheck.SetImageResource(Resource.Drawable.check_box_checked);
                _tvDescription.SetTextColor(Color.White);
                _tvPrice.SetTextColor(Color.White);
                // For example, an included option with Price 1500 shows 1500 formatted by
                // ToCurrency and the edit button. An included option with a null Price shows the
                // enabled add button.
                if (data.Price.HasValue)
                {
                    _tvPrice.Text = data.Price.Value.ToCurrency(CurrencySymbol);
                    _btnEditPrice.Visibility = ViewStates.Visible;
                }
                else
                    _btnAddPrice.Visibility = ViewStates.Visible;
            }
            else
            {
                // An excluded option never shows a price, because the text was cleared above.
                ItemView.SetBackgroundColor(Color.Transparent);
                _tvDescription.SetTextColor(offLineColor);
                _tvPrice.SetTextColor(offLineColor);
                _btnCheck.SetImageResource(Resource.Drawable.check_box_unchecked);
                _btnAddPrice.Visibility = ViewStates.Visible;
            }
        }
    }
}
