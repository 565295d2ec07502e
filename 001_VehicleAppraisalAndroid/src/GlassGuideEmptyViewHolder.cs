using Android.Support.V7.Widget;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Placeholder row of the vehicle-guide price list when the search found nothing. It binds no
    /// data, so its text is set once here.
    /// </summary>
    public class GlassGuideEmptyViewHolder : RecyclerView.ViewHolder
    {
        public GlassGuideEmptyViewHolder(global::Android.Views.View itemView)
            : base(itemView)
        {
            var lblMessage = itemView.FindViewById<AndroidTextView>(Resource.Id.lblMessage);
            lblMessage.Text = StringResources.LabelEmptyRecord;
        }
    }
}
