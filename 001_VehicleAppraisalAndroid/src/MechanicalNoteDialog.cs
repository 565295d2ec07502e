/*
 * Shows the current appraisal's mechanical note read-only in a dialog built from the
 * dialog_mechanical_note layout. InitializeDialog takes the inflated view, sets an upper-cased
 * title, and fills the note. It also stores the positive and close buttons in the inherited
 * _btnPositive and _btnClose fields.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class MechanicalNoteDialog : BaseDialog
    {
        protected override int DialogLayoutResId => Resource.Layout.dialog_mechanical_note;
        /// <summary>
        /// Xamarin.Android uses this constructor when it wraps an existing Java peer object.
        /// </summary>
        protected MechanicalNoteDialog(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public MechanicalNoteDialog(Context context) : base(context)
        {
        }

        public MechanicalNoteDialog(Context context, int theme) : base(context, theme)
        {
        }

        protected override void InitializeDialog(View dialogView)
        {
            dialogView.FindViewById<AndroidTextView>(Resource.Id.txtDialogTitle).Text = StringResources.DialogTitleMechanicalNote.ToUpper();
            AndroidTextArea txtMechanicalNote = dialogView.FindViewById<AndroidTextArea>(Resource.Id.txtMechanicalNote);
            txtMechanicalNote.InputView.SetMinLines(8);
            // The note is disabled so it cannot be edited. It shows at least eight lines and takes
            // its text from the shared AppraisalInstance.
            txtMechanicalNote.Enabled = false;
            txtMechanicalNote.Input = AppraisalInstance.Instance.MechanicalNote;
            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btnPositive);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btnClose);
        }
    }
}
