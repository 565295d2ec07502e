using System;
using Android.Graphics.Drawables;
using Android.Views;
using FFImageLoading;
using FFImageLoading.Views;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Grid cell for one outline style. It shows a local photo first, then the watermark URL, then
    /// the description text.
    /// </summary>
    public class SettingImageItemViewHolder : BaseViewHolder<VehicleShadedOutlineStyle>
    {
        #region Local variables
        readonly ImageViewAsync _ivImage;
        AndroidTextView _lblText;
        int _loadVersion;
        #endregion

        public SettingImageItemViewHolder(View itemView) : base(itemView)
        {
            _ivImage = itemView.FindViewById<FFImageLoadingView>(Resource.Id.ivImage);
            _lblText = itemView.FindViewById<AndroidTextView>(Resource.Id.lblText);
        }

        /// <summary>
        /// Method to load the data to display to the recycle view. You should 
        /// override this method as this will be provided based on your define 
        /// data source model.
        /// </summary>
        /// <param name="data">Data.</param>
        public override async void LoadData(VehicleShadedOutlineStyle data)
        {
            // Set the size in pixel so the application won't over utilize memory
            // since the image we will create is based on actual image
            int minSize = new PixelConverter(ItemView.Context).FromDp(144); //144x144
            // Holders are reused, so the previous image and text are cleared before the async
            // load. Without this, a recycled cell would briefly show the old item.
            _ivImage.SetImageDrawable(null);
            _lblText.Text = string.Empty;
            int version = ++_loadVersion;

            if (!string.IsNullOrEmpty(data.ImageLocalUrl))
            {
                var bitmap = await ImageUtil.DecodePhotoAndRotate(ItemView.Context, global::Android.Net.Uri.Parse(data.ImageLocalUrl),
                                                         minSize);
                if (version == _loadVersion)
                    _ivImage.SetImageBitmap(bitmap);
            }
            else if (!string.IsNullOrEmpty(data.WatermarkImage))
            {
                // The downloaded image is downsampled to the cell size, and the download is tried
                // up to 3 more times, 200 ms apart.
                var drawable = await ImageService.Instance.LoadUrl(data.WatermarkImage)
                    .DownSample(minSize, minSize, false)
                    .Retry(3, 200).AsBitmapDrawableAsync();
                if (version == _loadVersion)
                    _ivImage.SetImageDrawable(drawable);

                GC.Collect();
            }
            else if (!string.IsNullOrEmpty(data.Description))
            {
                _lblText.Text = data.Description;
            }
        }
    }
}
