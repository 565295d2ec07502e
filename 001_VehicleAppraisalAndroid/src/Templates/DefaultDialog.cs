using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.App;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android.Templates
{
    /// <summary>
    /// Fallback dialog for a tag with no dialog of its own. It only shows the message it is given
    /// and closes on its OK button.
    /// </summary>
    public class DefaultDialog : AlertDialog
    {
        protected DefaultDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DefaultDialog(Context context) : base(context)
        {
            IntializeDialog();
        }

        public DefaultDialog(Context context, int theme) : base(context, theme)
        {
            IntializeDialog();
        }

        private void IntializeDialog()
        {
            // An alert button dismisses the dialog by itself, so no listener is needed.
            SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, (IDialogInterfaceOnClickListener)null);
        }
    }
}
