/*
 * Event data for click handlers, giving the clicked position and, in the generic and drop-down
 * forms, the item clicked.
 */
using System;

namespace VehicleAppraisal.Share
{
    public class ItemClickEventArgs : EventArgs
    {
        public int Position { get; set; }
    }

    /// <summary>
    /// Derives from the non-generic form, so handlers that expect that form still get Position.
    /// </summary>
    public class ItemClickEventArgs<TItemData> : ItemClickEventArgs
    {
        public TItemData Data { get; set; }
    }

    public class DropDownItemClickEventArgs : EventArgs
    {
        public int Position { get; set; }

        public IDropDownItem Item { get; set; }
    }
}
