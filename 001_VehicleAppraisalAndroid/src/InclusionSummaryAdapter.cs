/*
 * Shows a list of AppraisalInclusionSummary rows, each bound by InclusionSummaryItemViewHolder
 * through the shared base recycler adapter.
 */
using System.Collections.Generic;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class InclusionSummaryAdapter : BaseRecyclerAdapter<InclusionSummaryItemViewHolder, AppraisalInclusionSummary>
    {
        public InclusionSummaryAdapter(List<AppraisalInclusionSummary> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }
    }
}
