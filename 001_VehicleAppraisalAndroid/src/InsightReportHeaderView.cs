/*
 * Inflates the insight report header layout into itself and fills its three column titles with
 * localized strings. Each public constructor runs InitializeView once. The IntPtr constructor only
 * wraps an existing Java object and sets nothing.
 */
using System;

using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class InsightReportHeaderView : FrameLayout
    {
        protected InsightReportHeaderView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public InsightReportHeaderView(global::Android.Content.Context context) :
            base(context)
        {
            InitializeView(context);
        }

        public InsightReportHeaderView(global::Android.Content.Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            InitializeView(context);
        }

        public InsightReportHeaderView(global::Android.Content.Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
            InitializeView(context);
        }

        void InitializeView(Context context)
        {
            // Passing this as the root attaches the inflated content, so the FindViewById calls
            // below search that content.
            View.Inflate(context, Resource.Layout.content_insight_report_header, this);

            // The header uses the same view ids as the rows in InsightReportItemViewHolder, so
            // each label here titles the matching row value.
            var lblAppraisal = FindViewById<AndroidTextView>(Resource.Id.lblInsightAppraisal);
            lblAppraisal.Text = StringResources.LabelInsightAppraisal;

            var lblAOPrice = FindViewById<AndroidTextView>(Resource.Id.lblInsightAOPrice);
            lblAOPrice.Text = StringResources.LabelInsightAOPrice;

            var lblEOPrice = FindViewById<AndroidTextView>(Resource.Id.lblInsightEOPrice);
            lblEOPrice.Text = StringResources.LabelInsightEOPrice;
        }
    }
}
