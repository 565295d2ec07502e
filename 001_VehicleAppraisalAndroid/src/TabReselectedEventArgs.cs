/*
 * Event data that carries the position of the tab that was reselected.
 */
using System;

namespace VehicleAppraisal.Android
{
    public class TabReselectedEventArgs : EventArgs
    {
        public int Position { set; get; }
    }
}
