/*
 * A signature pad that reports when a stroke begins and ends. A touch-down raises SigningStart and
 * a touch-up raises SigningEnd, and then the pad itself handles the same event.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Xamarin.Controls;

namespace VehicleAppraisal.Android
{
    public class CustomSignatureView : SignaturePadView
    {
        public event Action SigningStart;
        public event Action SigningEnd;

        public CustomSignatureView(Context context) : base(context)
        {
            Initialize();
        }

        public CustomSignatureView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public CustomSignatureView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {

        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // A disabled pad still claims every touch, so touches don't reach views behind it, but
            // nothing is drawn and no event is raised.
            if (!Enabled)
            {
                return true;
            }

            // Any exception from an event handler or from the pad is swallowed, and the touch is
            // then reported as unhandled.
            try
            {
                // Only Down and Up raise events; Move and all other actions go straight to the
                // pad.
                switch (e.Action)
                {
                    case MotionEventActions.Down:
                        SigningStart?.Invoke();
                        break;
                    case MotionEventActions.Up:
                        SigningEnd?.Invoke();
                        break;
                }

                return base.OnTouchEvent(e);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
