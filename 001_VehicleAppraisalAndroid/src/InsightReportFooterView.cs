/*
 * Inflates the insight report footer layout into itself from each public constructor.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace VehicleAppraisal.Android
{
    public class InsightReportFooterView : FrameLayout
    {
        /// <summary>
        /// This is the runtime's wrapping constructor for an existing Java object; it does not
        /// inflate the layout again.
        /// </summary>
        protected InsightReportFooterView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public InsightReportFooterView(Context context) :
            base(context)
        {
            InitializeView(context);
        }

        public InsightReportFooterView(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            InitializeView(context);
        }

        public InsightReportFooterView(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
            InitializeView(context);
        }

        /// <summary>
        /// This method is virtual and called from the constructors. An override therefore runs
        /// before the subclass constructor body and cannot rely on fields that body sets.
        /// </summary>
        protected virtual void InitializeView(Context context)
        {
            View.Inflate(context, Resource.Layout.content_insight_report_footer, this);
        }
    }
}
