/*
 * Fills one menu row with an option's description and picks the row's icon from its OptionId,
 * falling back to matching the description text for options outside the known constants.
 */
using VehicleAppraisal.Android;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.ValueConverters;
using Android.Graphics;
using VehicleAppraisal.Share.Localization;
using Android.Content.Res;

namespace VehicleAppraisal.Android
{
    public class MenuItemViewHolder : BaseViewHolder<ApplicationOption>
    {
        readonly TextView _tvTitle;
        readonly ImageView _ivIcon;
        /// <summary>
        /// The base adapter builds holders with Activator.CreateInstance and passes the inflated
        /// layout, so this public View-only constructor signature must stay.
        /// </summary>
        public MenuItemViewHolder(View view) : base(view) {
            _ivIcon = view.FindViewById<ImageView>(Resource.Id.ivIcon);
            _tvTitle = view.FindViewById<TextView>(Resource.Id.tvTitle);

            // The typeface is loaded from the app's assets once per holder and kept across
            // rebinds, since LoadData only changes text and image.
            _tvTitle.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "fonts/AvenirLTStd-Light.otf");

        }

        /// <summary>
        /// Called by the base adapter's OnBindViewHolder only when the position is within the data
        /// source.
        /// </summary>
        public override void LoadData(ApplicationOption data)
        {
            _tvTitle.Text = data.Description;

            switch (data.OptionId)
            {
                case ApplicationOptionConstant.Info:
                    _ivIcon.SetImageResource(Resource.Drawable.ic_submit);
                    break;
                case ApplicationOptionConstant.History:
                    _ivIcon.SetImageResource(Resource.Drawable.ic_history);
                    break;
                case ApplicationOptionConstant.Export:
                    _ivIcon.SetImageResource(Resource.Drawable.ic_export);
                    break;
                case ApplicationOptionConstant.SendDr3:
                    _ivIcon.SetImageResource(Resource.Drawable.ic_send_dr3);
                    break;
                case ApplicationOptionConstant.Setting:
                    _ivIcon.SetImageResource(Resource.Drawable.ic_setting);
                    break;
                case ApplicationOptionConstant.UserGuide:
                    _ivIcon.SetImageResource(Resource.Drawable.ic_user_guide);
                    break;
                case ApplicationOptionConstant.About:
                    _ivIcon.SetImageResource(Resource.Drawable.icon_about);
                    break;
                // Option 8 sets no icon, so the ImageView keeps whatever image it already had.
                case 8:
                    break;
                default:
                    // The log-out row is recognised by comparing its description with the
                    // localized StringResources.MenuLogOut text, so any other unmatched option
                    // gets no new icon.
                    if (data.Description == StringResources.MenuLogOut)
                    {
                        _ivIcon.SetImageResource(Resource.Drawable.ic_log_out);
                    }
                    break;
            }
        }
    }
}
