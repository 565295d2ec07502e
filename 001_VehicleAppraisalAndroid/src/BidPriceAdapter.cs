/*
 * Ties supplier offers to BidPriceItemViewHolder rows, passing the list and row layout id
 * unchanged to BaseRecyclerAdapter.
 */
using System.Collections.Generic;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class BidPriceAdapter : BaseRecyclerAdapter<BidPriceItemViewHolder, AppraisalSupplierOffer>
    {
        public BidPriceAdapter(List<AppraisalSupplierOffer> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }
    }
}
