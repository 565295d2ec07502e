using Android.Content;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Views;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

using Uri = Android.Net.Uri;

namespace VehicleAppraisal.Android.Screens.Setting.Images
{
    /// <summary>
    /// Detail of one outline image slot of the image settings. The photo can be taken, picked or
    /// removed and the slot renamed. Changes are made on the slot object of the settings list and
    /// flagged IsEdit; they are sent when the settings screen saves.
    /// </summary>
    public class SettingImageDetailsFragment : BaseFragment, IFragmentBackHandler
    {
        #region Local variables
        private PhotoEditor _photoEditor;
        private PhotoViewerFragment _photoViewerDialog;
        private Button _btnTakePicture;
        private Button _btnUploadPicture;
        private Button _btnBack;
        private AndroidTextViewHeavy _tvTitle;
        private AndroidTextArea _tvDescription;
        private ImageView _ivDeletePicture;
        private ImageViewAsync _ivImage;
        private VehicleShadedOutlineStyle _imageItem;
        #endregion

        /// <summary>
        /// The slot object itself is kept, not a copy, so the settings list sees the changes.
        /// </summary>
        public static SettingImageDetailsFragment InitFragment(VehicleShadedOutlineStyle imageItem)
        {
            return new SettingImageDetailsFragment { _imageItem = imageItem };
        }

        #region Base Method Overrides
        protected override int FragmentLayoutResId => Resource.Layout.fragment_image_detail_page;

        protected override void BindControls(View rootView)
        {
            _ivImage = rootView.FindViewById<FFImageLoadingView>(Resource.Id.ivImage);
            _btnTakePicture = rootView.FindViewById<Button>(Resource.Id.btnTakePicture);
            _btnUploadPicture = rootView.FindViewById<Button>(Resource.Id.btnUploadPicture);
            _btnBack = rootView.FindViewById<Button>(Resource.Id.btnBack);
            _tvTitle = rootView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tvTitle);
            _tvDescription = rootView.FindViewById<AndroidTextArea>(Resource.Id.tvDescription);
            _ivDeletePicture = rootView.FindViewById<ImageView>(Resource.Id.ivDeletePicture);
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();
            Toolbar.ReloadToolbar(ScreenType.SettingsImageOptions, false);

            _photoEditor = new PhotoEditor((MainActivity)Context);

            _tvTitle.Text = StringResources.TitleSettingsImageOptions;
            _tvDescription.Hint = StringResources.LabelDescription;
            _btnTakePicture.Text = StringResources.ButtonTakePicture;
            _btnUploadPicture.Text = StringResources.ButtonUploadPicture;
            _btnBack.Text = StringResources.ButtonBack;
        }

        protected override async void OnDisplayed()
        {
            base.OnDisplayed();

            _ivImage.SetImageDrawable(null);
            _tvDescription.Input = _imageItem?.Description;
            if (_imageItem == null)
            {
                return;
            }

            // A new photo not yet saved wins over the stored image.
            if (!string.IsNullOrEmpty(_imageItem.ImageLocalUrl))
            {
                var bitmap = await ImageUtil.DecodePhotoAndRotate(Context, Uri.Parse(_imageItem.ImageLocalUrl), _ivImage.Width);
                _ivImage.SetImageBitmap(bitmap);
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
                // An empty slot keeps a square area.
                _ivImage.SetMinimumHeight(_ivImage.Width);
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            _btnTakePicture.Click += BtnTakePictureClick;
            _btnUploadPicture.Click += BtnUploadPictureClick;
            _btnBack.Click += BtnBackClick;
            _ivDeletePicture.Click += BtnDeletePictureClick;
            _ivImage.Click += ImageClick;
        }

        public override void OnPause()
        {
            base.OnPause();
            _btnTakePicture.Click -= BtnTakePictureClick;
            _btnUploadPicture.Click -= BtnUploadPictureClick;
            _btnBack.Click -= BtnBackClick;
            _ivDeletePicture.Click -= BtnDeletePictureClick;
            _ivImage.Click -= ImageClick;
        }

        /// <summary>
        /// Camera and gallery results reach this screen through the activity.
        /// </summary>
        public override async void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            await _photoEditor.HandleOnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// Changes are saved from the settings list, so leaving this screen loses nothing.
        /// </summary>
        protected override bool HasChanges()
        {
            return false;
        }

        public override void OnClick(IDialogInterface dialog, int which)
        {
            base.OnClick(dialog, which);
            // Removing leaves neither a new photo nor a stored one, which tells the service to
            // clear the slot's image when the settings are saved.
            if (which == (int)DialogButtonType.Positive && _imageItem != null)
            {
                _imageItem.ImageLocalUrl = null;
                _imageItem.WatermarkImage = null;
                _imageItem.IsEdit = true;
                _ivImage.SetImageDrawable(null);
            }
        }
        #endregion

        #region IFragmentBackHandler implementation
        /// <summary>
        /// A changed name is kept on the slot and flagged for saving.
        /// </summary>
        public void OnBackPressed()
        {
            var description = _tvDescription.Input?.Trim();
            if (_imageItem != null && !string.IsNullOrEmpty(description) && description != _imageItem.Description)
            {
                _imageItem.Description = description;
                _imageItem.IsEdit = true;
            }

            Navigator.NavigateBack();
        }
        #endregion

        #region Local Methods
        private void BtnTakePictureClick(object sender, System.EventArgs e)
        {
            // Added per tap and removed when it fires, so one action gives one result.
            _photoEditor.OnPhotoEdited += PhotoEditorOnPhotoEdited;
            _photoEditor.OpenCamera();
        }

        private void BtnUploadPictureClick(object sender, System.EventArgs e)
        {
            _photoEditor.OnPhotoEdited += PhotoEditorOnPhotoEdited;
            _photoEditor.OpenGalley();
        }

        private void PhotoEditorOnPhotoEdited(object sender, PhotoEditor.OnPhotoEditedEventArgs e)
        {
            _photoEditor.OnPhotoEdited -= PhotoEditorOnPhotoEdited;

            _imageItem.ImageLocalUrl = e.PhotoUri.ToString();
            _imageItem.IsEdit = true;
            _ivImage.SetImageDrawable(null);
            _ivImage.SetImageBitmap(e.PhotoBitmap);
            System.GC.Collect();
        }

        private void BtnDeletePictureClick(object sender, System.EventArgs e)
        {
            // Only a slot with an image asks for confirmation; otherwise the tap does nothing.
            if (!string.IsNullOrEmpty(_imageItem?.ImageLocalUrl) || !string.IsNullOrEmpty(_imageItem?.WatermarkImage))
            {
                var dialogFragment = AppDialogFragment.InitDialogFragment("ConfirmDialog", StringResources.DialogMessageRemoveImage);
                dialogFragment.SetOnButtonClickListener(this);
                dialogFragment.CanceledOnTouchOutside = false;
                dialogFragment.Show(ChildFragmentManager, "ConfirmDialog");
            }
        }

        private void BtnBackClick(object sender, System.EventArgs e)
        {
            OnBackPressed();
        }

        private void ImageClick(object sender, System.EventArgs e)
        {
            if (_ivImage.Drawable is global::Android.Graphics.Drawables.BitmapDrawable bitmapDrawable)
            {
                _photoViewerDialog = PhotoViewerFragment.newInstance(bitmapDrawable.Bitmap);
                _photoViewerDialog.Show(ChildFragmentManager, null);
            }
        }
        #endregion
    }
}
