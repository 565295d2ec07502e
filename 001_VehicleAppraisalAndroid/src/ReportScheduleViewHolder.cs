using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Shows the time, schedule type and a fixed options label for one report schedule.
    /// </summary>
    public class ReportScheduleViewHolder : BaseViewHolder<ReportSchedule>
    {
        // These widgets will be constant instances, because we don't re-create the view holder anymore.
        private readonly AndroidTextView _lblTime;
        private readonly AndroidTextView _lblScheduleType;
        private readonly AndroidTextView _lblOptions;

        public ReportScheduleViewHolder(View itemView) : base(itemView)
        {
            // Locate the views that we will be setting text to.
            _lblTime = itemView.FindViewById<AndroidTextView>(Resource.Id.lblTime);
            _lblScheduleType = itemView.FindViewById<AndroidTextView>(Resource.Id.lblScheduleType);
            _lblOptions = itemView.FindViewById<AndroidTextView>(Resource.Id.lblOptions);
        }

        public override void LoadData(ReportSchedule data)
        {
            // The time is formatted with the current culture's short time pattern, so it shows no
            // date.
            _lblTime.Text = data.Time.ToShortTimeString();
            _lblScheduleType.Text = data.ScheduleType.ToString();
            _lblOptions.Text = "Report List";
        }
    }
}
