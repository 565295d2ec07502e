/*
 * An AppAlertDialog subclass whose constructor only forwards context and theme.
 */
using Android.App;
using Android.Content;

namespace VehicleAppraisal.Android
{
    public class AppraisalUpdateAlertDialog : AppAlertDialog
    {
        public AppraisalUpdateAlertDialog(Context context, int theme) : base(context, theme)
        {
        }
    }
}
