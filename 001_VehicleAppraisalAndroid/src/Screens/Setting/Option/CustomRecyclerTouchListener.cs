using Android.Support.V7.Widget;
using Android.Views;

namespace VehicleAppraisal.Android.Screens.Setting.Option
{
    /// <summary>
    /// Touch listener for a list nested in a row of an outer list: once a touch starts on the
    /// nested list, the outer lists are told not to take it, so the nested list keeps the gesture.
    /// Touches are never consumed here, so item taps still reach the rows.
    /// </summary>
    public class CustomRecyclerTouchListener : Java.Lang.Object, RecyclerView.IOnItemTouchListener
    {
        public bool OnInterceptTouchEvent(RecyclerView rv, MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                rv.Parent?.RequestDisallowInterceptTouchEvent(true);
            }

            return false;
        }

        public void OnRequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
        }

        public void OnTouchEvent(RecyclerView rv, MotionEvent e)
        {
        }
    }
}
