/*
 * Footer for the inclusion summary list that only inflates layout_sales_summary_footer into
 * itself; its Context and IAttributeSet constructor lets it be declared in XML.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace VehicleAppraisal.Android
{
    public class InclusionSummaryFooterView : FrameLayout
    {
        public InclusionSummaryFooterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitializeView(context);
        }

        private void InitializeView(Context context)
        {
            Inflate(context, Resource.Layout.layout_sales_summary_footer, this);
        }
    }
}
