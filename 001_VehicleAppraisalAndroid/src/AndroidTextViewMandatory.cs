/*
 * Marks a label as mandatory by making sure its text carries an asterisk and painting that
 * asterisk in the mandatory_text color. The initialization hook and SetTextMandatory apply the
 * same steps: append " *" when no asterisk is present, find the first asterisk, put a
 * one-character foreground color span on it, and set the result as a spannable.
 */
using Android.Content;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Widget;
using Java.Lang;

namespace VehicleAppraisal.Android
{
    public class AndroidTextViewMandatory : AndroidTextView
    {
        protected AndroidTextViewMandatory(System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public AndroidTextViewMandatory(Context context) : base(context)
        {
        }

        public AndroidTextViewMandatory(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public AndroidTextViewMandatory(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected override void IntializeTextView(Context context)
        {
            // Text is read only after the base initialization runs, so the asterisk is added to
            // whatever text that step leaves.
            base.IntializeTextView(context);
            if (!string.IsNullOrEmpty(Text))
            {
                if (!Text.Contains("*"))
                    Text += " *";
                var spannable = new SpannableString(Text);
                // IndexOf picks the first asterisk: "Make" becomes "Make *" with the span over
                // index 5 to 6, while text that already holds an asterisk gets no second one.
                var indexOf = Text.IndexOf("*", System.StringComparison.Ordinal);
                spannable.SetSpan(new ForegroundColorSpan(ColorUtil.GetColor(context, Resource.Color.mandatory_text)), indexOf, indexOf + 1, SpanTypes.ExclusiveExclusive);
                SetText(spannable, BufferType.Normal);
            }
        }

        public void SetTextMandatory(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                if (!text.Contains("*"))
                    text += " *";
                var spannable = new SpannableString(text);
                var indexOf = text.IndexOf("*", System.StringComparison.Ordinal);
                spannable.SetSpan(new ForegroundColorSpan(ColorUtil.GetColor(Context, Resource.Color.mandatory_text)), indexOf, indexOf + 1, SpanTypes.ExclusiveExclusive);
                SetText(spannable, BufferType.Normal);
            }
            else
                SetText(text, BufferType.Normal);
        }
    }
}
