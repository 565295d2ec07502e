/*
 * Declares delegates for page-selected, scroll-state-changed and scrolled events, each taking a
 * sender and its own event-args type.
 */
using Android.App;
using System.Runtime.CompilerServices;

namespace VehicleAppraisal.Android
{
    public delegate void PageSelectedEventHandler(object sender, PageSelectedEventArgs args);
    public delegate void PageScrollStateChangedEventHandler(object sender, PageScrollStateChangedEventArgs args);
    public delegate void PageScrolledEventHandler(object sender, PageScrolledEventArgs args);
}
