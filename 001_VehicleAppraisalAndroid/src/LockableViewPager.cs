using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// ViewPager whose pages cannot be changed by swiping. Screens move between pages only through
    /// their tabs, step bar or buttons, where each move can be validated first.
    /// </summary>
    public class LockableViewPager : ViewPager
    {
        #region Constructors
        protected LockableViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public LockableViewPager(Context context) : base(context)
        {
        }

        public LockableViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
        #endregion

        /// <summary>
        /// Touches are never taken from the page, so taps still reach the page's own views.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return false;
        }

        /// <summary>
        /// A drag on the pager itself is not consumed, so it never turns the page.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }
    }
}
