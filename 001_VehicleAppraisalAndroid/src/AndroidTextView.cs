using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// TextView in the app font. Subclasses pick another font or decorate the text by overriding
    /// IntializeTextView, which every constructor runs once the view exists.
    /// </summary>
    public class AndroidTextView : TextView
    {
        #region Constructors

        /// <summary>
        /// The runtime uses this when wrapping an existing Java object; the font is already set on
        /// that object, so nothing is initialised here.
        /// </summary>
        protected AndroidTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public AndroidTextView(Context context) : base(context)
        {
            IntializeTextView(context);
        }

        public AndroidTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            IntializeTextView(context);
        }

        public AndroidTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            IntializeTextView(context);
        }
        #endregion

        /// <summary>
        /// Runs after the layout attributes are applied, so the text from the layout is already
        /// set when a subclass reads it.
        /// </summary>
        protected virtual void IntializeTextView(Context context)
        {
            Typeface = FontUtil.LoadFont(context, FontUtil.FontRoman);
        }
    }
}
