/*
 * Event data that carries a page scroll state as a plain integer.
 */
using System;

namespace VehicleAppraisal.Android
{
    public class PageScrollStateChangedEventArgs : EventArgs
    {
        public int State { set; get; }
    }
}
