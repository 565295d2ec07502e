using System;
using Android.Text;
using Android.Widget;
using Java.Lang;

namespace VehicleAppraisal.Android.Utils
{
    /// <summary>
    /// Text watcher that removes typed digits beyond the allowed number after the decimal point.
    /// </summary>
    public class Mask : Java.Lang.Object, ITextWatcher, INoCopySpan
    {
        private readonly EditText _editText;

        public Mask(EditText editText)
        {
            _editText = editText;
        }

        /// <summary>
        /// Only the part after the first '.' is checked against secondRound. For example, "12.345"
        /// with 2 typed at the end becomes "12.34" with the cursor at the end. Only one character,
        /// the one before the cursor in the decimal part (else the last one), is removed per call.
        /// </summary>
        public void DecimalValidation(string s, int firstRound, int secondRound)
        {
            if (s == null) return;

            if (!string.IsNullOrEmpty(s) && s.Contains("."))
            {
                var pieces = s.Split('.');

                if (pieces[1] != null && pieces[1].Length > secondRound)
                {
                    // Setting Text fires OnTextChanged again. The shortened text passes the check,
                    // which ends the re-entry.
                    var cursor = _editText.SelectionStart;
                    if (cursor <= s.IndexOf('.') + 1 || cursor > s.Length) cursor = s.Length;
                    _editText.Text = s.Remove(cursor - 1, 1);
                    _editText.SetSelection(cursor - 1);
                    return;
                }
            }
        }

        public void AfterTextChanged(IEditable s)
        {
            
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
            
        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            var value = s.ToString();

            DecimalValidation(value, 6, 2);
        }
    }
}
