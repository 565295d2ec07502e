/*
 * Column header for the inclusion summary list: it inflates layout_sales_summary_header into this
 * FrameLayout, then fills the name, description and price labels with localized strings.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Localization = VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class InclusionSummaryHeaderView : FrameLayout
    {
        public InclusionSummaryHeaderView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitializeView(context);
        }

        private void InitializeView(Context context)
        {
            Inflate(context, Resource.Layout.layout_sales_summary_header, this);

            // The lookups must follow Inflate; an id absent from the layout gives a null view and
            // the assignment throws.
            FindViewById<AndroidTextView>(Resource.Id.lblInclusionName).Text = Localization.StringResources.TableHeaderInclusionName;
            FindViewById<AndroidTextView>(Resource.Id.lblDescription).Text = Localization.StringResources.LabelDescription;
            FindViewById<AndroidTextView>(Resource.Id.lblPrice).Text = Localization.StringResources.LabelPrice;
        }
    }
}
