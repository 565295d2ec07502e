/*
 * Event data for a page scroll: the page position, its fractional offset and the offset in pixels.
 */
using System;

namespace VehicleAppraisal.Android
{
    public class PageScrolledEventArgs : EventArgs
    {
        public int Position { set; get; }
        public float PositionOffset { set; get; }
        public int PositionOffsetPixels { set; get; }
    }
}
