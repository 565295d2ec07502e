/*
 * Shows a list of ApplicationOption entries as menu rows, each bound by a MenuItemViewHolder
 * through the base recycler adapter.
 */
using System.Collections.Generic;
using VehicleAppraisal.Share;
using VehicleAppraisal.Android.Presenters;

namespace VehicleAppraisal.Android
{
    public class MenuAdapter : BaseRecyclerAdapter<MenuItemViewHolder,ApplicationOption>
    {
        public MenuAdapter(List<ApplicationOption> dataSource, int itemLayoutResId)
            : base(dataSource, itemLayoutResId)
        {

        }
    }
}
