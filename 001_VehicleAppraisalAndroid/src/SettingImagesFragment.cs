/*
 * Settings screen that shows shaded outline style images in a grid, loads them from the service or
 * the local database, and detects whether they changed. On initialization it either reuses a list
 * this instance already holds or clears the image cache and requests the list. The response
 * handlers store the list, refill the adapter and record a JSON snapshot. HasChanges compares a
 * fresh snapshot against that one, and SaveSettings sends the list and clears the image cache
 * again. Tapping an item navigates to its detail fragment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Cache;
using Newtonsoft.Json;
using VehicleAppraisal.Android.Screens.Setting.Images;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class SettingImagesFragment : BaseSettingsFragment
    {
        #region Local variables
        AndroidRecyclerView _rvImages;
        SettingImageAdapter _adapter;
        List<VehicleShadedOutlineStyle> _imageList;
        /// <summary>
        /// Taken right after a load response fills the adapter; it stays null until one arrives, so
        /// HasChanges reports a change before then.
        /// </summary>
        string _existingImagesSnapshot;
        #endregion

        #region Base Method Overrides
        protected override int FragmentLayoutResId => Resource.Layout.fragment_setting_images;

        protected override void BindControls(View rootView)
        {
            var pxConverter = new PixelConverter(Context);
            int pixelMargin = pxConverter.FromDp(16);
            _rvImages = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvImages);
            // Keeps up to 20 off-screen rows bound, so scrolling back to them does not rerun the
            // image decoding in the view holder.
            _rvImages.SetItemViewCacheSize(20);
            _rvImages.SetWillNotCacheDrawing(false);
            _rvImages.SetItemSpacing(pixelMargin, pixelMargin);
            _rvImages.HasFixedSize = true;
            // Column count comes from a resource integer, so it can differ per device
            // configuration.
            _rvImages.SpanCount = Context.Resources.GetInteger(Resource.Integer.span_count);
            _rvImages.LayoutType = RecyclerViewType.Grid;
            AndroidTextView tvTitle = rootView.FindViewById<AndroidTextView>(Resource.Id.tvTitle);
            tvTitle.Text = StringResources.TitleSettingsImageOptions;
        }

        protected override async void InitializeFragment()
        {
            base.InitializeFragment();
            Toolbar.ReloadToolbar(ScreenType.SettingsImageOptions, false);
            _adapter = new SettingImageAdapter(new List<VehicleShadedOutlineStyle>(), Resource.Layout.row_setting_image_grid);
            _rvImages.SetAdapter(_adapter);

            // A list already held by this instance is shown again without a service call; the
            // snapshot is not retaken on this path.
            if (_imageList?.Count > 0)
            {
                LoadImages();
            }
            else
            {
                // Clean the image cache so we will always have latest images 
                // in case there were changes in the image such as thumbnails
                await ImageService.Instance.InvalidateCacheAsync(CacheType.All);
                // The result comes back through OnResponseSuccess or OnResponseFailed under the
                // shaded outline style tag.
                await AppManager.RequestShadedOutlineStyle();
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Subscribed on resume and removed on pause, so the handler is attached once while
            // visible and never stacks across resumes.
            _adapter.ItemClicked += ImageItemClicked;
        }

        public override void OnPause()
        {
            base.OnPause();
            _adapter.ItemClicked -= ImageItemClicked;
        }

        protected override async Task SaveSettings()
        {
            // Sends the whole list, then clears the image cache so changed images are fetched
            // fresh; the stored snapshot is not updated here.
            await AppManager.UpdateShadedOutlineStyle(_imageList);
            await ImageService.Instance.InvalidateCacheAsync(CacheType.All);
            ShowSettingDialog(true);
            DismissProgressDialog();
        }

        protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case "ServiceVehicleShadedOutlineStyleTag":
                    VehicleShadedOutlineStyleResponseObject response =
                        e.ResponseObject as VehicleShadedOutlineStyleResponseObject;

                    // A non-empty server list replaces every stored row; a null or empty one falls
                    // back to what the database already holds.
                    if (response?.ShadedOutlineStyleList?.Count > 0)
                    {
                        _imageList = response.ShadedOutlineStyleList;
                        await DatabaseStorage.DeleteAll<VehicleShadedOutlineStyle>();
                        await DatabaseStorage.InsertAll(_imageList);
                    }
                    else
                    {
                        // Load Image List
                        _imageList = await DatabaseStorage.GetAll<VehicleShadedOutlineStyle>();
                    }

                    DismissProgressDialog();
                    LoadImages();
                    // Taken after LoadImages so it reflects the adapter's contents, which stay
                    // unchanged if the list was empty.
                    _existingImagesSnapshot = GetImagesSnapshot();
                    break;
                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        protected override async void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case "ServiceVehicleShadedOutlineStyleTag":
                    // A failed fetch shows the locally stored copy instead.
                    _imageList = await DatabaseStorage.GetAll<VehicleShadedOutlineStyle>();
                    DismissProgressDialog();
                    LoadImages();
                    _existingImagesSnapshot = GetImagesSnapshot();
                    break;
                case "ServiceVehicleShadedOutlineStyleUpdateTag":
                    DismissProgressDialog();
                    // Only a failed update shows the result dialog with false; a successful one is
                    // shown by SaveSettings.
                    ShowSettingDialog(false);
                    break;
                default:
                    base.OnResponseFailed(sender, e);
                    break;
            }
        }
        #endregion

        #region Local Methods
        /// <summary>
        /// Loads the images.
        /// </summary>
        void LoadImages()
        {
            // A null or empty list leaves the adapter untouched, so earlier items stay visible.
            if (_imageList?.Count > 0)
            {
                _adapter.DataSource.Clear();
                _adapter.DataSource.AddRange(_imageList);
                _adapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Serializes only Id, local url, watermark and description of each item, in adapter order;
        /// reordering counts as a change, other properties do not.
        /// </summary>
        string GetImagesSnapshot()
        {
            var images = from image in _adapter.DataSource
                         select new
                         {
                             image.Id,
                             image.ImageLocalUrl,
                             image.WatermarkImage,
                             image.Description
                         };

            return JsonConvert.SerializeObject(images);
        }

        void ImageItemClicked(object sender, ItemClickEventArgs<VehicleShadedOutlineStyle> e)
        {
            Navigator.Navigate(SettingImageDetailsFragment.InitFragment(e.Data), true);
        }

        protected override bool HasChanges()
        {
            string currentSnapshot = GetImagesSnapshot();
            // Plain string comparison: any difference in those four fields or in item order makes
            // this true.
            return currentSnapshot != _existingImagesSnapshot;
        }
        #endregion
    }
}
