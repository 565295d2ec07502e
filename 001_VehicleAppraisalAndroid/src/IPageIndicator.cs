/*
 * Extends ViewPager's page-change listener with pager binding, an optional start position, the
 * current item, a forwarded listener and a refresh call.
 */
using Android.Support.V4.View;

namespace VehicleAppraisal.Android
{
    public interface IPageIndicator : ViewPager.IOnPageChangeListener
    {
        void SetViewPager(ViewPager view);

        void SetViewPager(ViewPager view, int initialPosition);

        int CurrentItem { get; set; }

        void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener);

        void NotifyDataSetChanged();
    }
}
