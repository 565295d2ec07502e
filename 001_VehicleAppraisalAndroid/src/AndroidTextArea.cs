/*
 * Turns the inherited single-line text field into a multi-line, top-aligned text area by
 * reconfiguring the base class's input view once the base setup has run.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Text;

namespace VehicleAppraisal.Android
{
    public class AndroidTextArea : AndroidTextField
    {
        /// <summary>
        /// Runtime constructor used when a managed wrapper is created for an existing Java object.
        /// </summary>
        protected AndroidTextArea(global::System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public AndroidTextArea(Context context) : base(context)
        {

        }

        public AndroidTextArea(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }

        public AndroidTextArea(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {

        }

        protected override void IntializeTextField(Context context)
        {
            // The base setup runs first, so the settings below override whatever it applies to
            // _etInput.
            base.IntializeTextField(context);

            _etInput.SetSingleLine(false);
            // The minimum line count comes from an integer resource, so it can change per
            // configuration without code changes.
            _etInput.SetMinLines(context.Resources.GetInteger(Resource.Integer.textAreaMinLines));
            _etInput.Gravity = GravityFlags.Top;
            // Keep the multi-line flag here: assigning InputType on an Android TextView switches
            // it back to single-line mode when that flag is absent, which would undo
            // SetSingleLine(false).
            _etInput.InputType = InputTypes.ClassText | InputTypes.TextFlagMultiLine | InputTypes.TextVariationNormal |
                    InputTypes.TextFlagCapSentences;
        }
    }
}
