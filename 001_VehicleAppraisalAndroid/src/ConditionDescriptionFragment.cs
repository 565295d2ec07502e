/*
 * Shows and edits one appraisal condition (its photo, price and description), located by a step
 * number and a position given as top and left percentages. The three values travel in the
 * arguments bundle built by InitFragment and are read in OnDisplayed, which asks the shared
 * business object for the matching condition and fills the image and text fields from it. New
 * photos come from PhotoEditor through the camera or gallery, and their result flows in through
 * OnActivityResult and back out as the OnPhotoEdited event. Back and the toolbar Done button write
 * the image source, price and description into the condition, then return to the exterior or
 * interior screen chosen by the step number. Confirmed deletions arrive through the dialog OnClick
 * override.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Views;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class ConditionDescriptionFragment : BaseFragment, View.IOnClickListener, IFragmentBackHandler
    {
        /// <summary>
        /// Argument keys shared by InitFragment and OnDisplayed; OnDisplayed loads nothing unless
        /// all three are present.
        /// </summary>
        private const string KeyStepPosition = "KeyStepPosition";
        private const string KeyTopPercent = "KeyTopPercent";
        private const string KeyLeftPercent = "KeyLeftPercent";

        private Button _btnBack;
        private Button _btnTakePicture;
        private Button _btnUploadPicture;
        private ImageButton _btnDeleteCondition;
        private ImageButton _btnDeleteImage;
        private FFImageLoadingView _ivConditionImage;
        private AndroidTextField _tfPrice;
        private AndroidTextArea _tfDescription;

        private PhotoEditor _photoEditor;
        private PhotoViewerFragment _photoViewerDialog;

        private AppraisalCondition _condition;
        /// <summary>
        /// Source of the image being shown: the remote URL, the local URI, the URI from the photo
        /// editor, or "" after a confirmed removal; Back and Done save this value into the
        /// condition.
        /// </summary>
        private string _imageUrl;

        /// <summary>
        /// Read from the arguments; OnBackPressed maps 2 to the exterior screen and 3 to the
        /// interior screen, and the delete calls receive it too.
        /// </summary>
        private int _stepNumber;

        private ConditionDescriptionShareBusiness _conditionSB;

        protected override int FragmentLayoutResId
        {
            get
            {
                return Resource.Layout.fragment_condition_description;
            }
        }

        /// <summary>
        /// Packs the step and position into the arguments bundle so they can be read again in
        /// OnDisplayed.
        /// </summary>
        public static ConditionDescriptionFragment InitFragment(int position, double topPercent, double leftPercent)
        {
            var bundle = new Bundle();
            bundle.PutInt(KeyStepPosition, position);
            bundle.PutDouble(KeyTopPercent, topPercent);
            bundle.PutDouble(KeyLeftPercent, leftPercent);
            return new ConditionDescriptionFragment
            {
                Arguments = bundle
            };
        }

        protected override void BindControls(View rootView)
        {
            _ivConditionImage = rootView.FindViewById<FFImageLoadingView>(Resource.Id.ivConditionImage);
            _btnBack = rootView.FindViewById<Button>(Resource.Id.btnBack);
            _btnTakePicture = rootView.FindViewById<Button>(Resource.Id.btnTakePicture);
            _btnUploadPicture = rootView.FindViewById<Button>(Resource.Id.btnUploadPicture);
            _btnDeleteCondition = rootView.FindViewById<ImageButton>(Resource.Id.btnDeleteExterior);
            _btnDeleteImage = rootView.FindViewById<ImageButton>(Resource.Id.btnDeleteImage);
            _tfPrice = rootView.FindViewById<AndroidTextField>(Resource.Id.tfPrice);
            _tfPrice.InputType = global::Android.Text.InputTypes.ClassNumber;
            _tfDescription = rootView.FindViewById<AndroidTextArea>(Resource.Id.tfDescription);
            // Caps the description at 256 characters while typing.
            _tfDescription.InputView.SetFilters(new global::Android.Text.IInputFilter[] { new global::Android.Text.InputFilterLengthFilter(256) });

            _btnBack.Text = StringResources.ButtonBack;
            _btnTakePicture.Text = StringResources.ButtonTakePicture;
            _btnUploadPicture.Text = StringResources.ButtonUploadPicture;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvInputTitle).Text = StringResources.LabelDescription;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvInputPrice).Text = StringResources.LabelPrice;
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();
            // The price hint is the stored currency symbol, or empty when none has been saved.
            _tfPrice.Hint = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
            Toolbar.ReloadToolbar(ScreenType.ConditionDescription, false);
            _conditionSB = new ConditionDescriptionShareBusiness(this);
            _photoEditor = new PhotoEditor(Activity);
        }

        protected override async void OnDisplayed()
        {
            base.OnDisplayed();
            LockControlsBasedOnRole();
            // Clears any earlier picture first, so a condition without an image does not show the
            // previous one.
            _ivConditionImage.SetImageDrawable(null);
            if (Arguments != null && Arguments.ContainsKey(KeyStepPosition) && 
                Arguments.ContainsKey(KeyTopPercent) && Arguments.ContainsKey(KeyLeftPercent))
            {
                _stepNumber = Arguments.GetInt(KeyStepPosition, 0);
                var topPercent = Arguments.GetDouble(KeyTopPercent, 0.0);
                var leftPercent = Arguments.GetDouble(KeyLeftPercent, 0.0);

                // The business object resolves the condition from the step and the percentage
                // position; a null result leaves every field untouched.
                _condition = _conditionSB.GetCondition(_stepNumber, topPercent, leftPercent);
                if (_condition != null)
                {
                    if (_condition.HaveConditionImage)
                    {
                        // The local copy wins whenever it is set; the remote URL is used only when
                        // there is no local path and the remote one is non-empty.
                        if (string.IsNullOrEmpty(_condition.ConditionImageLocalUrl) && !string.IsNullOrEmpty(_condition.ConditionImageUrl))
                        {
                            _imageUrl = _condition.ConditionImageUrl;
                            try
                            {
                                // Downsampled to fit 480 by 480 and retried up to 3 times, 200 ms
                                // apart; a failure is logged and the view is cleared rather than
                                // thrown.
                                await ImageService.Instance.LoadUrl(_imageUrl).DownSample(480, 480, false).Retry(3, 200).IntoAsync(_ivConditionImage);
                            }
                            catch
                            {
                                Logger.Debug(string.Format("The image {0} is not a valid image", _imageUrl));
                                _ivConditionImage.SetImageDrawable(null);
                            }
                        }
                        else
                        {
                            _imageUrl = _condition.ConditionImageLocalUrl;
                            
                            // Decodes at twice the view's current width, with rotation applied by
                            // the utility.
                            var bitmap = await ImageUtil.DecodePhotoAndRotate(Context, global::Android.Net.Uri.Parse(_imageUrl), _ivConditionImage.Width * 2);
                            _ivConditionImage.SetImageBitmap(bitmap);
                        }
                    }
                    _tfDescription.Input = _condition.ConditionDescription;
                    // A value of zero or less shows an empty field so the hint stays visible; for
                    // example 1500 becomes "1500" and 0.0 becomes "".
                    _tfPrice.Input = string.Format("{0}", _condition.ConditionValue > 0.0 ? _condition.ConditionValue.ToString() : "");
                }
            }
            // Forces a collection after the bitmap work.
            System.GC.Collect();
        }

        private void LockControlsBasedOnRole()
        {
            var isValuerInPendingMode = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;
            // Controls are locked for salesperson-only users and for users who have not taken part
            // in the appraisal, unless the user is a valuer who opened it from pending.
            if (AppInstance.CurrentUser.IsSalespersonOnly || !AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username))
            {
                if (!isValuerInPendingMode)
                {
                    _btnDeleteCondition.Enabled = false;
                    _btnDeleteImage.Enabled = false;
                    _btnTakePicture.Enabled = false;
                    _btnUploadPicture.Enabled = false;
                    _tfDescription.Enabled = false;
                    _tfPrice.Enabled = false;
                }
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Handlers are attached here and removed in OnPause, so each is subscribed once per
            // resume.
            _btnBack.Click += BtnBackClick;
            _btnTakePicture.Click += BtnTakePictureClick;
            _btnUploadPicture.Click += BtnUploadPictureClick;
            _btnDeleteCondition.Click += BtnDeleteConditionClick;
            _btnDeleteImage.Click += BtnDeleteImageClick;
            _ivConditionImage.Click += ConditionImageClick;

            // Routes the toolbar Done button to OnClick(View); OnPause sets it back to null.
            Toolbar.SetButtonClickListener(Resource.Id.btnDone, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            _btnBack.Click -= BtnBackClick;
            _btnTakePicture.Click -= BtnTakePictureClick;
            _btnUploadPicture.Click -= BtnUploadPictureClick;
            _btnDeleteCondition.Click -= BtnDeleteConditionClick;
            _btnDeleteImage.Click -= BtnDeleteImageClick;
            _ivConditionImage.Click -= ConditionImageClick;

            Toolbar.SetButtonClickListener(Resource.Id.btnDone, null);
        }

        public override void OnLowMemory()
        {
            ClearMemory();
            base.OnLowMemory();
        }

        public async override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Passes the camera or gallery result to PhotoEditor, which raises OnPhotoEdited once
            // it has a photo.
            await _photoEditor.HandleOnActivityResult(requestCode, resultCode, data);
        }

        private void BtnBackClick(object sender, EventArgs e)
        {
            if (_condition != null)
            {
                // An empty price is stored as 0.0, otherwise the text is parsed (for example "250"
                // gives 250.0); a null description is stored as "".
                _condition.AddConditionImage(_imageUrl, 
                    string.IsNullOrEmpty(_tfPrice.Input) ? 0.0 : double.Parse(_tfPrice.Input), 
                    _tfDescription.Input ?? "");
            }
            OnBackPressed();
        }

        private void BtnTakePictureClick(object sender, EventArgs e)
        {
            // Subscribes just before opening; OnPhotoEdited removes itself once a photo arrives.
            _photoEditor.OnPhotoEdited += OnPhotoEdited;
            _photoEditor.OpenCamera();
        }

        private void BtnUploadPictureClick(object sender, EventArgs e)
        {
            _photoEditor.OnPhotoEdited += OnPhotoEdited;
            _photoEditor.OpenGalley();
        }

        private void BtnDeleteConditionClick(object sender, EventArgs e)
        {
            var fragment = AppDialogFragment.InitDialogFragment("ConfirmDialog", StringResources.DialogMessageRemoveDamage);
            fragment.SetOnButtonClickListener(this);
            fragment.CanceledOnTouchOutside = false;
            fragment.Show(ChildFragmentManager, "ConfirmDialog");
        }

        private void BtnDeleteImageClick(object sender, EventArgs e)
        {
            // Confirmation is offered only when an image is shown and has a recorded source.
            if (_ivConditionImage.Drawable != null && !string.IsNullOrEmpty(_imageUrl))
            {
                var fragment = AppDialogFragment.InitDialogFragment("ConfirmDialog", StringResources.DialogMessageRemoveImage);
                fragment.SetOnButtonClickListener(this);
                fragment.CanceledOnTouchOutside = false;
                fragment.Show(ChildFragmentManager, "ConfirmDialog");
            }
        }

        private void OnPhotoEdited(object sender, PhotoEditor.OnPhotoEditedEventArgs e)
        {
            // Unsubscribes first so one edit is handled once; the next camera or gallery click
            // subscribes again.
            _photoEditor.OnPhotoEdited -= OnPhotoEdited;
            _ivConditionImage.SetImageDrawable(null);
            // The photo's URI becomes the image source that Back or Done will save.
            _imageUrl = e.PhotoUri.ToString();
            _ivConditionImage.SetImageBitmap(e.PhotoBitmap);
            System.GC.Collect();
        }

        private void ConditionImageClick(object sender, EventArgs e)
        {
            if (_ivConditionImage.Drawable != null)
            {
                // Takes the bitmap behind the shown image and opens it in a full viewer dialog.
                var drawable = (BitmapDrawable)_ivConditionImage.Drawable;
                var bitmap = drawable.Bitmap;
                _photoViewerDialog = PhotoViewerFragment.newInstance(bitmap);
                _photoViewerDialog.Show(ChildFragmentManager, null);
            }
        }

        /// <summary>
        /// Handles the confirmation dialogs from both delete buttons; only the positive button
        /// acts.
        /// </summary>
        public override void OnClick(IDialogInterface dialog, int which)
        {
            base.OnClick(dialog, which);
            if (which == (int)DialogButtonType.Positive)
            {
                var appDialog = dialog as AppAlertDialog;
                if (appDialog != null)
                {
                    // A dialog whose id equals the remove-image message only clears the image; any
                    // other confirmed AppAlertDialog deletes the whole condition.
                    if (appDialog.dialogId.Equals(StringResources.DialogMessageRemoveImage))
                    {
                        _ivConditionImage.SetImageDrawable(null);
                        _imageUrl = "";
                        _conditionSB.DeleteConditionImage(_stepNumber, _condition);
                    }
                    else
                    {
                        // After deleting the condition the screen navigates back, since there is
                        // nothing left to edit.
                        _conditionSB.DeleteCondition(_stepNumber, _condition);
                        OnBackPressed();
                    }
                }
            }
        }

        /// <summary>
        /// Handles the toolbar Done button and saves the same way BtnBackClick does.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.btnDone:
                    {
                        if (_condition != null)
                        {
                            _condition.AddConditionImage(_imageUrl, 
                                string.IsNullOrEmpty(_tfPrice.Input) ? 0.0 : double.Parse(_tfPrice.Input),
                                _tfDescription.Input ?? "");
                        }
                        OnBackPressed();
                        break;
                    }
            }
        }

        public void OnBackPressed()
        {
            // Steps other than 2 and 3 do not navigate anywhere.
            if (_stepNumber == 2)
            {
                Navigator.Navigate(InitScreen(ScreenType.Exterior), true);
            }
            else if (_stepNumber == 3)
            {
                Navigator.Navigate(InitScreen(ScreenType.Interior), true);
            }
        }
    }
}
