/*
 * Adds an icon to the base text field by inflating a layout that pairs an image with the input
 * box, in place of the base field's own setup. The Icon setter shows a drawable resource in that
 * image once inflation has found it.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace VehicleAppraisal.Android
{
    public class AndroidImageTextField : AndroidTextField
    {
        private ImageView _ivIcon;
        /// <summary>
        /// Write-only: if the icon view has not been found yet, the value is dropped rather than
        /// stored.
        /// </summary>
        public int Icon
        {
            set
            {
                if (_ivIcon != null)
                {
                    _ivIcon.SetImageResource(value);
                }
            }
        }

        protected AndroidImageTextField(IntPtr javaReference, JniHandleOwnership transfer) :
            base(javaReference, transfer)
        { }

        public AndroidImageTextField(Context context) : base(context)
        { }

        public AndroidImageTextField(Context context, IAttributeSet attrs) : base(context, attrs)
        { }

        public AndroidImageTextField(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        { }

        /// <summary>
        /// Fills the inherited _etInput from this layout, so the base class works with this
        /// layout's EditText.
        /// </summary>
        protected override void IntializeTextField(Context context)
        {
            Inflate(context, Resource.Layout.custom_image_text_field, this);
            _ivIcon = FindViewById<ImageView>(Resource.Id.ivIcon);
            _etInput = FindViewById<EditText>(Resource.Id.etInput);
            _etInput.Typeface = FontUtil.LoadFont(context, 1);
            _etInput.TextSize = 14;
        }
    }
}
