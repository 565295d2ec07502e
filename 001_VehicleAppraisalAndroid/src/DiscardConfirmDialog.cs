/*
 * Declares a dialog type that adds no behaviour to AppAlertDialog.
 */
using Android.App;
using Android.Content;
using Android.Runtime;

namespace VehicleAppraisal.Android
{
    public class DiscardConfirmDialog : AppAlertDialog
    {
       
        /// <summary>
        /// Used by the Android runtime to wrap an existing Java object.
        /// </summary>
        protected DiscardConfirmDialog(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public DiscardConfirmDialog(Context context) : base(context) { }
        public DiscardConfirmDialog(Context context, int theme) : base(context, theme) { }
    }
}
