/*
 * Fills one hero-image row from a VehicleShadedOutlineStyle. It first clears the reused views,
 * then shows the first available source in this order: local file, remote URL, watermark URL, then
 * text description. The hero checkbox is enabled only when a photo exists locally or remotely.
 */
using System;
using Android.Graphics.Drawables;
using Android.Net;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Transformations;
using FFImageLoading.Views;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class ImagesItemViewHolder : BaseViewHolder<VehicleShadedOutlineStyle>
    {
        readonly ImageViewAsync _ivImage;
        readonly TextView _tvDescription;
        public CheckBox CbHeroImage { get; private set; }
        VehicleShadedOutlineStyle _boundData;

        public ImagesItemViewHolder(View view) : base(view)
        {
            _ivImage = view.FindViewById<FFImageLoadingView>(Resource.Id.ivImage);
            _tvDescription = view.FindViewById<TextView>(Resource.Id.tvDescription);
            CbHeroImage = view.FindViewById<CheckBox>(Resource.Id.cbHeroImage);
        }

        public override async void LoadData(VehicleShadedOutlineStyle data)
        {
            // Remembered so that, once the asynchronous decode finishes, its result can be checked
            // against whatever item the holder shows by then.
            _boundData = data;
            if (data.Id != null)
            {
                // Resetting first clears leftovers from the item this recycled holder showed
                // before.
                CbHeroImage.Enabled = false;
                CbHeroImage.Checked = false;
                _ivImage.SetImageDrawable(null);
                _tvDescription.Text = "";
                CbHeroImage.Checked = data.IsHeroImage;

                // Target size for decoding and downsampling: 144 dp converted to pixels.
                var screenWidth = new PixelConverter(ItemView.Context).FromDp(144);
                if (!string.IsNullOrEmpty(data.ImageLocalUrl))
                {
                    CbHeroImage.Enabled = true;
                    var bitmap = await ImageUtil.DecodePhotoAndRotate(ItemView.Context, global::Android.Net.Uri.Parse(data.ImageLocalUrl), new PixelConverter(ItemView.Context).FromDp(144));
                    // If the holder was rebound while decoding, the bitmap belongs to an older
                    // item and is dropped.
                    if (ReferenceEquals(_boundData, data))
                        _ivImage.SetImageBitmap(bitmap);
                }
                else if (!string.IsNullOrEmpty(data.ImageUrl))
                {
                    CbHeroImage.Enabled = true;
                    // With Retry(3, 200), FFImageLoading retries a failed load up to three times,
                    // 200 ms apart.
                    await ImageService.Instance
                                .LoadUrl(data.ImageUrl)
                                .DownSample(screenWidth, screenWidth)
                                .Retry(3, 200)
                                .IntoAsync(_ivImage);
                }
                else if (!string.IsNullOrEmpty(data.WatermarkImage))
                {
                    // Unlike the two photo branches, this branch leaves the checkbox disabled.
                    await ImageService.Instance
                                .LoadUrl(data.WatermarkImage)
                                .DownSample(screenWidth, screenWidth)
                                .Retry(3, 200)
                                .IntoAsync(_ivImage);
                }
                else if (!string.IsNullOrEmpty(data.Description))
                {
                    _tvDescription.Text = data.Description;
                }
            }
        }
    }
}
