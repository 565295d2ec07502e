/*
 * Declares a dialog type that adds no behaviour to AppAlertDialog.
 */
using Android.App;
using Android.Content;
using Android.Runtime;

namespace VehicleAppraisal.Android
{
    public class SignOutConfirmDialog : AppAlertDialog
    {
        /// <summary>
        /// Used by the Android runtime to wrap an existing Java object.
        /// </summary>
        protected SignOutConfirmDialog(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public SignOutConfirmDialog(Context context) : base(context) { }
        public SignOutConfirmDialog(Context context, int theme) : base(context, theme) { }
    }
}
