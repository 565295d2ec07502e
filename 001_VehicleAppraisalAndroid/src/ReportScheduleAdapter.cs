/*
 * A recycler adapter for report schedules using ReportScheduleViewHolder, with all behaviour
 * inherited from BaseRecyclerAdapter.
 */
using System.Collections.Generic;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class ReportScheduleAdapter : BaseRecyclerAdapter<ReportScheduleViewHolder, ReportSchedule>
    {
        public ReportScheduleAdapter(List<ReportSchedule> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }
    }
}
