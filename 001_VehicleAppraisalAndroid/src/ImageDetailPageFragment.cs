/*
 * Edits one vehicle image slot of the current appraisal. The user can replace its picture from the
 * camera or gallery, view it full size, delete it or edit its description. InitializeFragment
 * takes the slot from AppraisalInstance.Instance.VehicleShadedOutlineStyle. OnDisplayed loads the
 * picture into the image view, and the click handlers are attached in OnResume and removed in
 * OnPause. A camera or gallery result is passed from OnActivityResult to PhotoEditor, and the new
 * picture comes back through OnPhotoEdited. Both back buttons save the description and image
 * through ImagesShareBusiness and then navigate to the EditVehicleImage screen.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Views;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class ImageDetailPageFragment : BaseFragment, IFragmentBackHandler, View.IOnClickListener
    {
        private PhotoEditor _photoEditor;
        private PhotoViewerFragment _photoViewerDialog;
        private Button _btnTakePicture;
        private Button _btnUploadPicture;
        private Button _btnBack;
        private AndroidTextViewHeavy _tvTitle;
        private AndroidTextArea _tvDescription;
        private ImageView _ivDeletePicture;
        private ImageViewAsync _ivImage;
        private ImagesShareBusiness _imageSB;
        /// <summary>
        /// The slot being edited. It is set in InitializeFragment and is read or changed by every
        /// handler below.
        /// </summary>
        private VehicleShadedOutlineStyle _imageItem;

        protected override int FragmentLayoutResId => Resource.Layout.vehicle_image_page_layout;

        protected override void BindControls(View rootView)
        {
            _ivImage = rootView.FindViewById<FFImageLoadingView>(Resource.Id.ivImage);
            _btnTakePicture = rootView.FindViewById<Button>(Resource.Id.btnTakePicture);
            _btnUploadPicture = rootView.FindViewById<Button>(Resource.Id.btnUploadPicture);
            _btnBack = rootView.FindViewById<Button>(Resource.Id.btnBack);
            _tvTitle = rootView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tvTitle);
            _tvDescription = rootView.FindViewById<AndroidTextArea>(Resource.Id.tvDescription);
            // Limits the description to 256 characters as it is typed.
            _tvDescription.InputView.SetFilters(new global::Android.Text.IInputFilter[] { new global::Android.Text.InputFilterLengthFilter(256) });
            _ivDeletePicture = rootView.FindViewById<ImageView>(Resource.Id.ivDeletePicture);
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();

            Toolbar.ReloadToolbar(ScreenType.VehicleImageDetail);

            _imageSB = new ImagesShareBusiness(this);
            _photoEditor = new PhotoEditor((MainActivity)Context);
            _imageItem = AppraisalInstance.Instance.VehicleShadedOutlineStyle;
            _tvTitle.Text = _imageItem.Description;
        }

        protected override async void OnDisplayed()
        {
            base.OnDisplayed();

            // The old picture is cleared before loading, so a stale image isn't shown while the
            // new one loads.
            _ivImage.SetImageDrawable(null);
            // Source order: a local photo wins, then ImageUrl, then WatermarkImage. When none is
            // set, the view's minimum height is set to its width, so the empty view stays square.
            if (_imageItem != null && !string.IsNullOrEmpty(_imageItem.ImageLocalUrl))
            {
                // A local photo is decoded and rotated by ImageUtil at the view's width, instead
                // of being loaded through FFImageLoading.
                var bitmap = await ImageUtil.DecodePhotoAndRotate(Context, Uri.Parse(_imageItem.ImageLocalUrl), _ivImage.Width);
                _ivImage.SetImageBitmap(bitmap);
            }
            else if (!string.IsNullOrEmpty(_imageItem.ImageUrl))
            {
                // A remote image is downsampled to the view's size and tried again up to 3 times,
                // 200 ms apart.
                await ImageService.Instance
                    .LoadUrl(_imageItem.ImageUrl)
                    .DownSample(_ivImage.Width, _ivImage.Height, false)
                    .Retry(3, 200)
                    .IntoAsync(_ivImage);
            }
            else if (!string.IsNullOrEmpty(_imageItem.WatermarkImage))
            {
                await ImageService.Instance
                    .LoadUrl(_imageItem.WatermarkImage)
                    .DownSample(_ivImage.Width, _ivImage.Height, false)
                    .Retry(3, 200)
                    .IntoAsync(_ivImage);
            }
            else
            {
                _ivImage.SetMinimumHeight(_ivImage.Width);
            }
            // The description box is filled after the picture has loaded.
            _tvDescription.Input = _imageItem.ImageDescription;
            // Forces a collection after the bitmaps are swapped, so the memory of the previous
            // image can be reclaimed.
            System.GC.Collect();
        }

        public override void OnResume()
        {
            base.OnResume();
            _btnTakePicture.Click += BtnTakePictureClick;
            _btnUploadPicture.Click += BtnUploadPictureClick;
            _btnBack.Click += BtnBackClick;
            _ivDeletePicture.Click += BtnDeletePictureClick;
            _ivImage.Click += ImageClick;
            // The toolbar's back button is routed to OnClick(View) below. It is cleared again in
            // OnPause.
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            _btnTakePicture.Click -= BtnTakePictureClick;
            _btnUploadPicture.Click -= BtnUploadPictureClick;
            _btnBack.Click -= BtnBackClick;
            _ivDeletePicture.Click -= BtnDeletePictureClick;
            _ivImage.Click -= ImageClick;
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);
        }

        private void BtnTakePictureClick(object sender, System.EventArgs e)
        {
            // The handler is added for each request and removed inside the handler itself, so each
            // pick is handled once and repeated taps don't stack handlers.
            _photoEditor.OnPhotoEdited += _photoEditor_OnPhotoEdited;
            _photoEditor.OpenCamera();
        }

        private void BtnUploadPictureClick(object sender, System.EventArgs e)
        {
            _photoEditor.OnPhotoEdited += _photoEditor_OnPhotoEdited;
            _photoEditor.OpenGalley();
        }

        public async override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // Hands the camera or gallery result to PhotoEditor. The new picture reaches this
            // fragment through the OnPhotoEdited handler subscribed above.
            await _photoEditor.HandleOnActivityResult(requestCode, resultCode, data);
        }

        private void _photoEditor_OnPhotoEdited(object sender, PhotoEditor.OnPhotoEditedEventArgs e)
        {
            _photoEditor.OnPhotoEdited -= _photoEditor_OnPhotoEdited;

            _ivImage.SetImageDrawable(null);
            // The new photo is recorded as ImageLocalUrl, which OnDisplayed prefers over ImageUrl,
            // and it is kept when the slot is saved on leaving.
            _imageItem.ImageLocalUrl = e.PhotoUri.ToString();
            _ivImage.SetImageBitmap(e.PhotoBitmap);
            System.GC.Collect();
        }

        private void BtnDeletePictureClick(object sender, System.EventArgs e)
        {
            // The confirmation shows only when there is a picture to remove, either remote or
            // local.
            if (!string.IsNullOrEmpty(_imageItem.ImageUrl) || !string.IsNullOrEmpty(_imageItem.ImageLocalUrl))
            {
                var dialogFragment = AppDialogFragment.InitDialogFragment("ConfirmDialog", Share.Localization.StringResources.DialogMessageRemoveImage);
                // The dialog's button press comes back to OnClick(IDialogInterface, int) below.
                dialogFragment.SetOnButtonClickListener(this);
                dialogFragment.CanceledOnTouchOutside = false;
                dialogFragment.Show(ChildFragmentManager, "ConfirmDialog");
            }
        }

        private void BtnBackClick(object sender, System.EventArgs e)
        {
            // A null description is stored as an empty string before the slot is saved.
            _imageItem.ImageDescription = _tvDescription.Input ?? "";
            _imageSB.SaveImage(_imageItem);
            OnBackPressed();
        }

        public void OnBackPressed()
        {
            Navigator.Navigate(InitScreen(ScreenType.EditVehicleImage), true);
        }

        public void OnClick(View v)
        {
            var id = v.Id;
            if (id == Resource.Id.btn_back)
            {
                // The toolbar back button saves exactly as the Back button does.
                _imageItem.ImageDescription = _tvDescription.Input ?? "";
                _imageSB.SaveImage(_imageItem);
                OnBackPressed();
            }
        }

        public override void OnClick(IDialogInterface dialog, int which)
        {
            base.OnClick(dialog, which);
            // Only the positive button removes the image and leaves. Any other button does nothing
            // here beyond what the base handler does.
            if (which == (int)DialogButtonType.Positive)
            {
                _imageSB.RemoveImage(_imageItem);
                OnBackPressed();
            }
        }

        private void ImageClick(object sender, System.EventArgs e)
        {
            // The viewer opens only while a picture is shown. The cast requires the drawable to be
            // a BitmapDrawable.
            if (_ivImage.Drawable != null)
            {
                var bitmap = ((BitmapDrawable)_ivImage.Drawable).Bitmap;
                _photoViewerDialog = PhotoViewerFragment.newInstance(bitmap);
                _photoViewerDialog.Show(ChildFragmentManager, null);
            }
        }
    }
}
