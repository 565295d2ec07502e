/*
 * A text view that draws its text in the heavy font and can mark its label as required with a red
 * asterisk. The font is applied in the IntializeTextView override rather than in the constructors.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;


namespace VehicleAppraisal.Android
{
    public class AndroidTextViewHeavy : AndroidTextView
    {
        #region Constructors

        protected AndroidTextViewHeavy(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public AndroidTextViewHeavy(Context context) : base(context)
        {
        }

        public AndroidTextViewHeavy(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public AndroidTextViewHeavy(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }
        #endregion

        protected override void IntializeTextView(Context context)
        {                      
            // The typeface is loaded from the given context each time this initialization hook
            // runs.
            Typeface = FontUtil.LoadFont(context, FontUtil.FontType.HeavyFont);
        }

        public void SetTextMandatory(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                // Text that already holds a star gets no second one; its first star is the one
                // coloured.
                if (!text.Contains("*"))
                {
                    text += " *";
                }

                // Add star mark.
                global::Android.Text.SpannableString spannableString = new global::Android.Text.SpannableString(text);
                // Example: "Name" becomes "Name *", so index is 5 and the span covers only
                // position 5.
                int index = text.IndexOf("*", StringComparison.Ordinal);
                // ExclusiveExclusive keeps text inserted at either edge of the star from turning
                // red.
                spannableString.SetSpan(new global::Android.Text.Style.ForegroundColorSpan(ColorUtil.GetColor(Context, Resource.Color.red)), index, index + 1, global::Android.Text.SpanTypes.ExclusiveExclusive);
                SetText(spannableString, global::Android.Widget.TextView.BufferType.Normal);
            }
            else
            {
                // Null or empty text is shown as is, with no star added.
                SetText(text, global::Android.Widget.TextView.BufferType.Normal);
            }
        }
    }
}
