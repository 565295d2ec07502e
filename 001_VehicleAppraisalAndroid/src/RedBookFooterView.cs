/*
 * A FrameLayout that inflates the footer layout of the RedBook dropdown search into itself from
 * each public constructor.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace VehicleAppraisal.Android
{
    public class RedBookFooterView : FrameLayout
    {
        /// <summary>
        /// The runtime uses this constructor to wrap an existing Java object, so it inflates
        /// nothing.
        /// </summary>
        protected RedBookFooterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public RedBookFooterView(Context context) : base(context)
        {
            InitializeView(context);
        }

        public RedBookFooterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitializeView(context);
        }

        public RedBookFooterView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            InitializeView(context);
        }

        /// <summary>
        /// Virtual so that a subclass can inflate something different.
        /// </summary>
        protected virtual void InitializeView(Context context)
        {
            View.Inflate(context, Resource.Layout.dropdown_search_redbook_footer, this);
        }
    }
}
