/*
 * Shows one appraisal condition read-only: its image, description and price. InitFragment packs
 * those three values into the fragment's arguments. BindControls finds the views, disables the
 * fields and hides the editing buttons. InitializeFragment then reads the arguments back into the
 * views. Click handlers are attached in OnResume and detached in OnPause, and tapping the image
 * opens it in a photo viewer.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Core;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class SupplierConditionDescriptionFragment : BaseFragment
    {
        /// <summary>
        /// Bundle keys shared by InitFragment, which writes them, and InitializeFragment, which
        /// reads them back; the two must use the same key for each value.
        /// </summary>
        private const string KeyImageUrl = "KeyImageUrl";
        private const string KeyDescription = "KeyDescription";
        private const string KeyPrice = "KeyPrice";

        private Button _btnBack;
        private Button _btnTakePicture;
        private Button _btnUploadPicture;
        private ImageButton _btnDeleteCondition;
        private ImageButton _btnDeleteImage;
        private ImageView _ivConditionImage;
        private AndroidTextField _tfPrice;
        private AndroidTextArea _tfDescription;

        protected override int FragmentLayoutResId => Resource.Layout.layout_condition_image_description;

        public static SupplierConditionDescriptionFragment InitFragment(AppraisalCondition condition)
        {
            // Only the image URL, description and price are stored, not the condition object
            // itself, so the screen shows the values as they were when the fragment was created.
            var bundle = new Bundle();
            bundle.PutString(KeyImageUrl, condition.ConditionImageUrl);
            bundle.PutString(KeyDescription, condition.ConditionDescription);
            bundle.PutDouble(KeyPrice, condition.ConditionValue);

            var fragment = new SupplierConditionDescriptionFragment();
            fragment.Arguments = bundle;

            return fragment;
        }

        protected override void BindControls(View rootView)
        {
            _ivConditionImage = rootView.FindViewById<ImageView>(Resource.Id.iv_condition_image);
            _btnBack = rootView.FindViewById<Button>(Resource.Id.btn_back);
            _btnTakePicture = rootView.FindViewById<Button>(Resource.Id.btn_take_picture);
            _btnUploadPicture = rootView.FindViewById<Button>(Resource.Id.btn_upload_picture);
            _btnDeleteCondition = rootView.FindViewById<ImageButton>(Resource.Id.btn_delete_condition);
            _btnDeleteImage = rootView.FindViewById<ImageButton>(Resource.Id.btn_delete_image);
            _tfPrice = rootView.FindViewById<AndroidTextField>(Resource.Id.tf_price);
            // Price and description are disabled so they can only be read on this screen.
            _tfPrice.Enabled = false;
            _tfDescription = rootView.FindViewById<AndroidTextArea>(Resource.Id.tf_description);
            _tfDescription.Enabled = false;

            _btnBack.Text = StringResources.ButtonBack;
            // All picture and delete actions are hidden, leaving Back as the only button.
            _btnTakePicture.Visibility = ViewStates.Gone;
            _btnUploadPicture.Visibility = ViewStates.Gone;
            _btnDeleteCondition.Visibility = ViewStates.Gone;
            _btnDeleteImage.Visibility = ViewStates.Gone;

            rootView.FindViewById<AndroidTextView>(Resource.Id.lbl_description).Text = StringResources.LabelDescription;
            rootView.FindViewById<AndroidTextView>(Resource.Id.lbl_price).Text = StringResources.LabelPrice;

            // Suppliers see no price: both the field and its label are hidden.
            if (AppInstance.CurrentUser.IsSupplier)
            {
                _tfPrice.Visibility = ViewStates.Gone;
                rootView.FindViewById<AndroidTextView>(Resource.Id.lbl_price).Visibility = ViewStates.Gone;
            }
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();

            Toolbar.ReloadToolbar(ScreenType.ConditionDescription, false);

            // Arguments is null when the fragment is created without InitFragment; the views then
            // keep whatever the layout gives them.
            if (Arguments != null)
            {
                var imageUrl = Arguments.GetString(KeyImageUrl, string.Empty);
                var description = Arguments.GetString(KeyDescription, string.Empty);
                var price = Arguments.GetDouble(KeyPrice, 0.0);

                if (!string.IsNullOrEmpty(imageUrl))
                {
                    ImageLoader.Instance.DisplayImage(imageUrl, _ivConditionImage);
                }
                else
                {
                    // Clearing the drawable leaves no earlier picture behind, and
                    // ConditionImageClick then finds Drawable null and does nothing.
                    _ivConditionImage.SetImageDrawable(null);
                }
                _tfDescription.Input = description;
                // A zero or negative price shows as an empty field; for example 0.0 gives "",
                // while 1500 gives "1500", formatted with the current culture.
                _tfPrice.Input = price > 0 ? price.ToString() : string.Empty;
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            // Subscribing here and unsubscribing in OnPause keeps exactly one handler per resume,
            // so a click never fires twice.
            _btnBack.Click += BtnBackClick;
            _ivConditionImage.Click += ConditionImageClick;
        }

        public override void OnPause()
        {
            base.OnPause();

            _btnBack.Click -= BtnBackClick;
            _ivConditionImage.Click -= ConditionImageClick;
        }

        private void BtnBackClick(object sender, System.EventArgs e)
        {
            Navigator.NavigateBack();
        }

        private void ConditionImageClick(object sender, System.EventArgs e)
        {
            // The cast below requires the shown drawable to be a BitmapDrawable, since its Bitmap
            // is handed to the viewer.
            if (_ivConditionImage.Drawable != null)
            {
                var drawable = (BitmapDrawable)_ivConditionImage.Drawable;
                var bmp = drawable.Bitmap;

                var viewer = PhotoViewerFragment.newInstance(bmp);
                // Showing it through ChildFragmentManager ties the viewer to this fragment; no tag
                // is given.
                viewer.Show(ChildFragmentManager, null);
            }
        }
    }
}
