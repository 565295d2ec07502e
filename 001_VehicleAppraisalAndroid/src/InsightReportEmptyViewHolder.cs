/*
 * Holds the placeholder row of the insight report list and fills its message label with the
 * localized empty-report text when it is created.
 */
using Android.Support.V7.Widget;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class InsightReportEmptyViewHolder : RecyclerView.ViewHolder
    {
        public InsightReportEmptyViewHolder(global::Android.Views.View itemView)
            : base(itemView)
        {
            var lblMessage = itemView.FindViewById<AndroidTextView>(Resource.Id.lblMessage);
            lblMessage.Text = StringResources.LabelEmptyInsightReport;
        }
    }
}
