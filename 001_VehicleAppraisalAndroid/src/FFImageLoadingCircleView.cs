using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Round image view used for avatars. The circle is clipped when drawing, so every image shows
    /// round whether it comes from LoadImageUrl, ImageService directly or a resource.
    /// </summary>
    public class FFImageLoadingCircleView : FFImageLoadingView
    {
        private readonly Path _clipPath = new Path();

        #region Constructors
        protected FFImageLoadingCircleView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public FFImageLoadingCircleView(Context context) : base(context)
        {
        }

        public FFImageLoadingCircleView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FFImageLoadingCircleView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }
        #endregion

        /// <summary>
        /// The circle is centred in the view, with the shorter side as its diameter.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            _clipPath.Reset();
            _clipPath.AddCircle(Width / 2f, Height / 2f, Math.Min(Width, Height) / 2f, Path.Direction.Cw);

            canvas.Save();
            canvas.ClipPath(_clipPath);
            base.OnDraw(canvas);
            canvas.Restore();
        }
    }
}
