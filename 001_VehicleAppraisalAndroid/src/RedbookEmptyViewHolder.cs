using Android.Support.V7.Widget;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Placeholder row of the pricing-guide lists (model rows and price rows) when there are no
    /// results. It binds no data, so its text is set once here.
    /// </summary>
    public class RedbookEmptyViewHolder : RecyclerView.ViewHolder
    {
        public RedbookEmptyViewHolder(global::Android.Views.View itemView)
            : base(itemView)
        {
            var lblMessage = itemView.FindViewById<AndroidTextView>(Resource.Id.lblMessage);
            lblMessage.Text = StringResources.LabelEmptyRecord;
        }
    }
}
