using Android.Support.V7.Widget;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Placeholder row of the insight and appraisal lists when there is nothing to show. It binds
    /// no data, so its text is set once here.
    /// </summary>
    public class InsightEmptyViewHolder : RecyclerView.ViewHolder
    {
        public InsightEmptyViewHolder(global::Android.Views.View itemView)
            : base(itemView)
        {
            var lblMessage = itemView.FindViewById<AndroidTextView>(Resource.Id.lblMessage);
            lblMessage.Text = StringResources.LabelEmptyRecord;
        }
    }
}
