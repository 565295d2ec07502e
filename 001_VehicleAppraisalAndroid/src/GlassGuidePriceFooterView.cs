/*
 * A FrameLayout that inflates the custom_glassguide_price_footer layout into itself. Every
 * constructor except the JNI one calls InitializeView, so the content exists whether the view is
 * built from code or from XML.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace VehicleAppraisal.Android
{
    public class GlassGuidePriceFooterView : FrameLayout
    {
        protected GlassGuidePriceFooterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public GlassGuidePriceFooterView(Context context) : base(context)
        {
            InitializeView(context);
        }
        public GlassGuidePriceFooterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitializeView(context);
        }
        public GlassGuidePriceFooterView(Context context, IAttributeSet attrs, int defStyle) : base
            (context, attrs, defStyle)
        {
            InitializeView(context);
        }
        /// <summary>
        /// Inflating with this view as the root attaches the layout's views as children of this
        /// frame.
        /// </summary>
        private void InitializeView(Context context)
        {
            Inflate(context, Resource.Layout.custom_glassguide_price_footer, this);
        }
    }
}
