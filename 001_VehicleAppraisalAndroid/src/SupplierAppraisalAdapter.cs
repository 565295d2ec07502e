/*
 * Grid adapter for supplier offers. The base adapter and SupplierAppraisalItemViewHolder do the
 * binding, and the caller supplies the row layout.
 */
using System.Collections.Generic;

using VehicleAppraisal.Share;

using Android.Views;
using Android.Widget;

namespace VehicleAppraisal.Android
{
    public class SupplierAppraisalAdapter : BaseRecyclerAdapter<SupplierAppraisalItemViewHolder, AppraisalSupplierOffer>
    {
        public SupplierAppraisalAdapter(List<AppraisalSupplierOffer> dataSource, int layoutResId)
            : base(dataSource, layoutResId)
        {
        }
    }
}
