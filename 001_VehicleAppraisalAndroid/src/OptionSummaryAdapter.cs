/*
 * Shows a list of AppraisalOptionSummary rows, each bound by OptionSummaryItemViewHolder through
 * the shared base recycler adapter.
 */
using System.Collections.Generic;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class OptionSummaryAdapter : BaseRecyclerAdapter<OptionSummaryItemViewHolder, AppraisalOptionSummary>
    {
        public OptionSummaryAdapter(List<AppraisalOptionSummary> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }
    }
}
