/*
 * Declares the tab-reselected event delegate, taking a sender and TabReselectedEventArgs.
 */
using Android.App;
using System.Runtime.CompilerServices;

namespace VehicleAppraisal.Android
{
    public delegate void TabReselectedEventHandler(object sender, TabReselectedEventArgs args);
}
