/*
 * Column header for the option summary list: it inflates its layout into this FrameLayout, then
 * fills the option name, description and price labels with localized strings.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Localization = VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class OptionSummaryHeaderView : FrameLayout
    {
        public OptionSummaryHeaderView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitializeView(context);
        }

        private void InitializeView(Context context)
        {
            Inflate(context, Resource.Layout.layout_option_summary_header, this);

            // The lookups must follow Inflate; an id absent from the layout gives a null view and
            // the assignment throws.
            FindViewById<AndroidTextView>(Resource.Id.lblOptionName).Text = Localization.StringResources.TableHeaderOptionName;
            FindViewById<AndroidTextView>(Resource.Id.lblDescription).Text = Localization.StringResources.LabelDescription;
            FindViewById<AndroidTextView>(Resource.Id.lblPrice).Text = Localization.StringResources.LabelPrice;
        }
    }
}
