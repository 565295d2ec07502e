/*
 * Declares a dialog type that adds no behaviour to AppAlertDialog.
 */
using Android.App;
using Android.Content;
using Android.Runtime;

namespace VehicleAppraisal.Android
{
    public class AppraisalCreateAlertDialog : AppAlertDialog
    {
        /// <summary>
        /// Used by the Android runtime to wrap an existing Java object.
        /// </summary>
        protected AppraisalCreateAlertDialog(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public AppraisalCreateAlertDialog(Context context) : base(context) { }
        public AppraisalCreateAlertDialog(Context context, int theme) : base(context, theme) { }
    }
}
