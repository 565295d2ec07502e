/*
 * Event data that carries the position of the newly selected page.
 */
using System;

namespace VehicleAppraisal.Android
{
    public class PageSelectedEventArgs : EventArgs
    {
        public int Position { set; get; }
    }
}
