using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using FFImageLoading;
using FFImageLoading.Views;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Image view filled through FFImageLoading, so downloads share the app's HTTP client and
    /// image cache.
    /// </summary>
    public class FFImageLoadingView : ImageViewAsync
    {
        #region Constructors
        protected FFImageLoadingView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public FFImageLoadingView(Context context) : base(context)
        {
        }

        public FFImageLoadingView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FFImageLoadingView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Loads an image that may be remote (http or https) or a file on the device. An empty
        /// value clears the view, so a recycled row does not keep the previous row's picture.
        /// </summary>
        public void LoadImageUri(string uri)
        {
            SetImageDrawable(null);
            if (string.IsNullOrEmpty(uri))
            {
                return;
            }

            if (IsRemote(uri))
            {
                ImageService.Instance.LoadUrl(uri).Into(this);
            }
            else
            {
                var androidUri = global::Android.Net.Uri.Parse(uri);
                ImageService.Instance.LoadFile(androidUri.Path ?? uri).Into(this);
            }
        }

        /// <summary>
        /// Loads a remote image; an empty url clears the view.
        /// </summary>
        public void LoadImageUrl(string url)
        {
            SetImageDrawable(null);
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            ImageService.Instance.LoadUrl(url).Into(this);
        }
        #endregion

        #region Private Methods
        private static bool IsRemote(string uri)
        {
            return uri.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                || uri.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
        }
        #endregion
    }
}
