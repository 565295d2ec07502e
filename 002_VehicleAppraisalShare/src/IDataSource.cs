/*
 * A settable list of items plus an event reporting which item was clicked, typed by item.
 */
using System;
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public interface IDataSource<TItemData>
    {
        List<TItemData> DataSource { get; set; }
        event EventHandler<ItemClickEventArgs<TItemData>> ItemClicked;
    }
}
