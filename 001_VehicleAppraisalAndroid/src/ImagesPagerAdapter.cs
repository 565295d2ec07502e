/*
 * A ViewPager adapter that shows one AppraisalImage per page, inflating the image_slot layout by
 * default. InstantiateItem inflates a page, starts loading its picture without waiting, and adds
 * the page to the container. DestroyItem clears the picture and removes the page. Tapping a page
 * whose image has loaded passes its bitmap to the IAdapterFragment through ShowDialog. Count is
 * zero for a null or empty list, so no pages exist then.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using Android.Runtime;
using FFImageLoading;
using Android.Support.V4.View;
using Java.Lang;

namespace VehicleAppraisal.Android
{
    public class ImagesPagerAdapter : PagerAdapter
    {
        /// <summary>
        /// Set only in the constructor; pages read items from it by position.
        /// </summary>
        public List<AppraisalImage> DataSource { get; private set; }
        private readonly int _layoutId;
        private Context _context;
        private LayoutInflater _inflater;
        private IAdapterFragment _interface;

        public ImagesPagerAdapter(IAdapterFragment frag, Context context, List<AppraisalImage> dataSource, int layoutId = Resource.Layout.image_slot)
        {
            _layoutId = layoutId;
            _interface = frag;
            _context = context;
            // The inflater comes from the context's system service and is reused for every page.
            _inflater = _context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
            DataSource = dataSource;
        }

        public override int Count
        {
            get
            {
                if (DataSource != null && DataSource.Count > 0)
                {
                    return DataSource.Count;
                }

                return 0;
            }
        }

        /// <summary>
        /// The returned view is the page's key object. IsViewFromObject and DestroyItem rely on it
        /// being the inflated root, which they cast to FrameLayout.
        /// </summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var view = _inflater.Inflate(_layoutId, container, false);
            // UpdateImage is async void, so it returns at its first await and the page is added
            // before its image arrives.
            UpdateImage(view, position);
            container.AddView(view);
            return view;
        }

        private async void UpdateImage(View itemView, int position)
        {
            FFImageLoadingView imageView = itemView.FindViewById<FFImageLoadingView>(Resource.Id.imgSlot);
            var item = DataSource[position];
            // Each call works on a freshly inflated view, so each image view gets its own single
            // click handler.
            imageView.Click += ImageView_Click;
            // Clearing first leaves the slot empty until the load below completes.
            imageView.SetImageDrawable(null);

            // A local photo not yet uploaded takes priority over the remote URL, which is
            // downsampled to 480x480. If both are empty, the slot stays blank.
            if (!string.IsNullOrEmpty(item.ImageUrl) && string.IsNullOrEmpty(item.LocalImageUrl))
            {
                try
                {
                    await ImageService.Instance.LoadUrl(item.ImageUrl)
                                        .DownSample(width: 480, height: 480)
                                        .IntoAsync(imageView);
                }
                catch (System.Exception)
                {
                    // The slot stays blank when the image cannot be loaded.
                }
            }
            else if (!string.IsNullOrEmpty(item.LocalImageUrl))
            {
                // The local path is parsed as an Android Uri and decoded with a target size of 240
                // dp, converted to pixels for this device.
                Bitmap resizeBitmap = await ImageUtil.DecodePhotoAndRotate(_context, Uri.Parse(DataSource[position].LocalImageUrl), new PixelConverter(_context).FromDp(240));
                imageView.SetImageBitmap(resizeBitmap);
            }
            
            // Runs a full garbage collection after every page load, whether or not an image was
            // set.
            System.GC.Collect();
        }

        private void ImageView_Click(object sender, System.EventArgs e)
        {
            FFImageLoadingView imageView = sender as FFImageLoadingView;
            // Does nothing for a blank slot; otherwise the drawable is cast to BitmapDrawable to
            // reach its Bitmap.
            if (imageView != null && imageView.Drawable != null)
            {
                var image = (BitmapDrawable)imageView.Drawable;
                Bitmap bitmap = image.Bitmap;
                _interface.ShowDialog(bitmap);
            }
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            // Compares the page view with the key object returned by InstantiateItem.
            return view == (FrameLayout)objectValue;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
        {
            // A key that is not a FrameLayout is ignored, and the page stays in the container.
            var view = objectValue as FrameLayout;
            if (view != null)
            {
                FFImageLoadingView imageView = view.FindViewById<FFImageLoadingView>(Resource.Id.imgSlot);
                //Bingding 的影像不是real object，需自行釋放控制
                if (imageView != null)
                {
                    imageView.SetImageDrawable(null);
                }
                container.RemoveView(view);
            }
        }
    }
}
