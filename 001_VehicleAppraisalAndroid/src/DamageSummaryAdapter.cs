/*
 * Shows a list of AppraisalDamage rows, each bound by DamageSummaryItemViewHolder through the
 * shared base recycler adapter.
 */
using System.Collections.Generic;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class DamageSummaryAdapter : BaseRecyclerAdapter<DamageSummaryItemViewHolder, AppraisalDamage>
    {
        public DamageSummaryAdapter(List<AppraisalDamage> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }
    }
}
