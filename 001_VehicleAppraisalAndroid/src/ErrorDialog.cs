/*
 * An AlertDialog whose content comes from the dialog_button_one layout. Both public constructors
 * inflate that layout and set it as the dialog's view; the IntPtr constructor only wraps an
 * existing Java object and inflates nothing.
 */
using System;
using Android.Content;
using Android.Support.V7.App;
using Android.Widget;

namespace VehicleAppraisal.Android
{
    public class ErrorDialog : AlertDialog
    {
        protected ErrorDialog(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

		public ErrorDialog(Context context) : base(context)
        {
			IntializeDialog(context);
        }

		public ErrorDialog(Context context, int theme) : base(context, theme)
        {
            IntializeDialog(context);
        }

		private void IntializeDialog(Context context)
        {
			var view = LayoutInflater.Inflate(Resource.Layout.dialog_button_one, null);
            SetView(view);
        }
    }
}
