using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.App;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Plain message dialog. Hosts tell several of these apart in their click listener by
    /// dialogId, which holds the last message set on the dialog.
    /// </summary>
    public class AppAlertDialog : AlertDialog
    {
        /// <summary>
        /// The message text, so a listener can compare it with the message it asked for. Empty
        /// until a message is set.
        /// </summary>
        public string dialogId = string.Empty;

        protected AppAlertDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public AppAlertDialog(Context context) : base(context)
        {
        }

        public AppAlertDialog(Context context, int theme) : base(context, theme)
        {
        }

        /// <summary>
        /// SetMessage(string) wraps the text and lands here, so both overloads record the id.
        /// </summary>
        public override void SetMessage(Java.Lang.ICharSequence message)
        {
            base.SetMessage(message);
            dialogId = message?.ToString() ?? string.Empty;
        }
    }
}
