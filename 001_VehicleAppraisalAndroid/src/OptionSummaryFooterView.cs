/*
 * Footer for the option summary list that only inflates its layout into itself; the Context and
 * IAttributeSet constructor lets it be declared in an XML layout.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace VehicleAppraisal.Android
{
    public class OptionSummaryFooterView : FrameLayout
    {
        public OptionSummaryFooterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitializeView(context);
        }

        private void InitializeView(Context context)
        {
            Inflate(context, Resource.Layout.layout_option_summary_footer, this);
        }
    }
}
