/*
 * A ScrollView whose scrolling can be switched off at runtime through Scrollable. Every
 * constructor sets Scrollable to true first, so a new view scrolls normally.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace VehicleAppraisal.Android
{
    public class AndroidScrollView : ScrollView
    {
        public bool Scrollable { get; set; }

        public AndroidScrollView(Context context) : base(context)
        {
            Initialize();
        }

        public AndroidScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public AndroidScrollView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            Scrollable = true;
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // The && short-circuits, so while Scrollable is false the base ScrollView never sees
            // the event and never starts a drag or fling, and the touch is reported as unhandled.
            return Scrollable && base.OnInterceptTouchEvent(ev);
        }

        public override bool OnTouchEvent(MotionEvent ev)
        {
            return Scrollable && base.OnTouchEvent(ev);
        }
    }
}
