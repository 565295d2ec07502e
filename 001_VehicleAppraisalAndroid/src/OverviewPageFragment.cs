/*
 * Shows a read-only summary of the current appraisal on a page of the review pager. It lists the
 * vehicle details, the mileage in the chosen odometer unit, an image carousel with the hero image
 * first, and the appraisal note. InitializeFragment fills everything from
 * AppraisalInstance.Instance. The carousel adapter is given this fragment, and ShowDialog, from
 * IAdapterFragment, opens a bitmap in a full-size viewer. Next moves the outer pager to index 1.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Transformations;
using FFImageLoading.Views;
using Android.Support.V4.App;
using Android.Support.V4.View;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using VehicleAppraisal.Share.DomainModel.Settings;
namespace VehicleAppraisal.Android
{
    public class OverviewPageFragment : BasePagerFragment, IAdapterFragment
    {
        private ViewPager _pager;
        private ViewPager _vpImages;
        private TextView _lblRego;
        private TextView _lblDescription;
        private TextView _lblYear;
        private TextView _lblMileage;
        private TextView _lblTransmission;
        private AndroidTextArea _txtNote;
        private Button _btnNext;
        private IPageIndicator _indicator;

        protected override int FragmentLayoutResId => Resource.Layout.overview_page_layout;

        protected override void BindControls(View rootView)
        {
            var textLabel = rootView.FindViewById<TextView>(Resource.Id.textLabel);
            textLabel.Text = StringResources.LabelNotes;
            // The review pager belongs to the activity, not to this page's layout.
            _pager = Activity.FindViewById<ViewPager>(Resource.Id.vpg_review);
            _vpImages = rootView.FindViewById<ViewPager>(Resource.Id.vpImages);
            _lblDescription = rootView.FindViewById<TextView>(Resource.Id.lblDescription);
            _lblYear = rootView.FindViewById<TextView>(Resource.Id.lblYear);
            _lblMileage = rootView.FindViewById<TextView>(Resource.Id.lblMileage);
            _lblTransmission = rootView.FindViewById<TextView>(Resource.Id.lblTransmission);
            _lblRego = rootView.FindViewById<TextView>(Resource.Id.lblRegoNumber);
            _txtNote = rootView.FindViewById<AndroidTextArea>(Resource.Id.txtNote);
            // The note is shown for reading only.
            _txtNote.Enabled = false;
            _indicator = rootView.FindViewById<CirclePageIndicator>(Resource.Id.vp_indicator);
            _btnNext = rootView.FindViewById<Button>(Resource.Id.btnNext);
        }

        protected override async void InitializeFragment()
        {
            base.InitializeFragment();

            var vehicle = AppraisalInstance.Instance.Vehicle;
            if (vehicle != null)
            {
                _lblRego.Text = vehicle.RegistrationNumber;
                _lblDescription.Text = vehicle.Description;
                _lblYear.Text = vehicle.ModelYear;
                // A missing odometer reading is shown as 0.
                var mileage = vehicle.OdometerReading ?? 0;
                // "Km" stays as the unit when the cached unit list is null or empty, or when no
                // entry's Id matches the saved setting.
                var odometerUnit = "Km";
                var odometerList = await LocalStorageHelper.GetLocalData<OdometerUnit>(this, LocalStorageHelper.OdometerUnitListTag);
                if (odometerList != null && odometerList.Any())
                {
                    // The setting holds the unit's Id and defaults to 0 when it was never saved.
                    var odometerCode = AppStorage.GetValue(LocalStorageHelper.StorageKeySettingOdometerUnit, 0);
                    var odometerItem = odometerList.FirstOrDefault(o => o.Id == odometerCode);
                    if (odometerItem != null)
                    {
                        odometerUnit = odometerItem.Description;
                    }
                }
                // N0 adds group separators and drops decimals. For example, 123456 with unit "Km"
                // shows as "123,456 Km" under an English culture.
                _lblMileage.Text = $"{mileage:N0} {odometerUnit}";
                _lblTransmission.Text = vehicle.Transmission;
            }

            var images = AppraisalInstance.Instance.Images;
            if (images != null && images.Count > 0)
            {
                // Swaps the hero image with the first image so the carousel opens on it. For
                // example, a hero at index 3 moves to 0 and the old first image moves to 3. This
                // reorders the List held by AppraisalInstance itself.
                var homeIndex = images.FindIndex(e => e.HeroImage);
                if (homeIndex != -1)
                {
                    var temp = images[homeIndex];
                    images[homeIndex] = images[0];
                    images[0] = temp;
                }
                _vpImages.Adapter = new ImagesPagerAdapter(this, Context, images, Resource.Layout.image_view_pager_layout);
                _vpImages.DrawingCacheEnabled = true;
                _vpImages.SetWillNotCacheDrawing(false);
                _indicator.SetViewPager(_vpImages);
            }

            _txtNote.Input = AppraisalInstance.Instance.AppraisalNote;
        }

        public override void OnResume()
        {
            base.OnResume();
            _btnNext.Click += BtnNextClick;
        }

        public void ShowDialog(Bitmap bitmap)
        {
            var dialogFragment = PhotoViewerFragment.newInstance(bitmap);
            dialogFragment.Show(ChildFragmentManager, null);
        }

        protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var tag = e.Tag;
            base.OnResponseSuccess(sender, e);
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var tag = e.Tag;
            // A failed PDF print request closes the progress dialog and shows the update-failed
            // message. All other failures go to the base handler.
            if (tag == ServiceAppraisalPrintPdfTag)
            {
                DismissProgressDialog();
                ShowErrorDialog(StringResources.ErrorUpdateAppraisalFailed);
            }
            else
            {
                base.OnResponseFailed(sender, e);
            }
        }

        private void BtnNextClick(object sender, System.EventArgs e)
        {
            // The pager must exist and be showing pages before it can be moved to index 1.
            if (_pager != null && _pager.ChildCount > 0)
            {
                _pager.SetCurrentItem(1, true);
            }
        }
    }
}
