/*
 * Shows the landing grid of application options and sends a tapped option to its screen.
 * BindControls builds the grid and an empty adapter. InitializeFragment then enables the drawers,
 * sets the toolbar, shows the stored dealer id, reads the stored integration flag and asks the
 * landing business object to load data. Replies come back through OnResponseSuccess, where the
 * application-option reply is handled and the options are read from the database, filtered and
 * pushed into the adapter. The business object can also push options through ShowUserOptions. The
 * tap handler is attached in OnResume and removed in OnPause, so taps only navigate while the
 * fragment is resumed.
 */
using Android.OS;
using Android.Views;
using System.Collections.Generic;
using V7Widget = Android.Support.V7.Widget;
using Android;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Attributes;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    [RootScreen]
    public class LandingFragment : BaseFragment, ILandingScreen
    {
        private LandingMenuAdapter _adapter;
        private LandingShareBusiness _landingSB;
        private SettingsShareBusiness _settingSB;
        private AndroidTextView _tvDealerId;

        protected override int FragmentLayoutResId { get { return Resource.Layout.landing_fragment; } }

        protected override void BindControls(View rootView)
        {
            var density = new PixelConverter(Context);

            // The adapter starts with an empty list, which RefreshOptionDetailList later fills in
            // place.
            _adapter = new LandingMenuAdapter(new List<ApplicationOption>(), Resource.Layout.item_landing_menu);

            var recyclerView = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.recyclerView);
            // The column count comes from an integer resource, so it can differ between resource
            // configurations.
            recyclerView.SpanCount = Resources.GetInteger(Resource.Integer.menu_landing_span_count);
            recyclerView.LayoutType = RecyclerViewType.Grid;
            // Three spacings are fixed at 20dp, converted to pixels for the device density; the
            // fourth comes from a dimension resource already in pixels.
            recyclerView.SetItemSpacing(0, density.FromDp(20), density.FromDp(20), Resources.GetDimensionPixelSize(Resource.Dimension.menu_landing_margin_bottom), density.FromDp(20));
            recyclerView.SetAdapter(_adapter);

            _tvDealerId = rootView.FindViewById<AndroidTextView>(Resource.Id.tvDealerId);
        }

        protected override async void InitializeFragment()
        {
            base.InitializeFragment();

            ((MainActivity)Activity).SetDrawersEnabled(true);

            Toolbar.ReloadToolbar(ScreenType.Landing, false);

            _landingSB = new LandingShareBusiness(this);
            _settingSB = new SettingsShareBusiness(this);

            // If no dealer id is stored, the label shows the hint followed by an empty value.
            _tvDealerId.Text = $"{StringResources.HintDealerId}: {AppStorage.GetValue("StorageKeyDealerId", "")}";

            //Set up Setting 
            AppInstance.PPSRIntegration = AppStorage.GetValue("StorageKeySettingPPSRIntegration", false);

            // The loaded data is not returned here; its reply arrives through OnResponseSuccess
            // under its service tag.
            await _landingSB.InitializeData();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Adding the handler here and removing it in OnPause keeps one subscription per
            // resume, so a single tap does not navigate twice after the screen returns.
            _adapter.ItemClicked += LandingMenuItemClicked;
        }

        public override void OnPause()
        {
            base.OnPause();
            _adapter.ItemClicked -= LandingMenuItemClicked;
        }

        protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseSuccess(sender, e);

            switch (e.Tag)
            {
                case "ServiceApplicationOptionTag":
                    _landingSB.HandleInitDataSuccess(e);
                    ReloadMenu();
                    // After the reply is handled, the full option list is re-read from the
                    // database and narrowed to the landing options before display.
                    var optionList = await DatabaseStorage.GetAll<ApplicationOption>();
                    optionList = _landingSB.GetLandingMenuOptionList(optionList);
                    RefreshOptionDetailList(optionList);
                    break;
                default:
                    _landingSB.HandleInitDataSuccess(e);
                    break;
            }
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseFailed(sender, e);
            DismissProgressDialog();
        }

        async void LandingMenuItemClicked(object sender, ItemClickEventArgs<ApplicationOption> e)
        {
            switch (e.Data.OptionId)
            {
                case ApplicationOptions.Appraisal:
                    // The shared appraisal instance is initialised before the first appraisal
                    // screen opens, so that screen starts from the state Init sets.
                    AppraisalInstance.Instance.Init();
                    Navigator.Navigate(InitScreen(ScreenType.RegVinRego), true);
                    break;

                case ApplicationOptions.Registration:
                    Navigator.Navigate(InitScreen(ScreenType.RegSelection), true);
                    break;

                case ApplicationOptions.SetUp:
                    Navigator.Navigate(InitScreen(ScreenType.Setup), true);
                    break;

                case ApplicationOptions.Inspection:
                    // The OCR screen is chosen only when QuickGoOcrEnabled is true; false sends
                    // the user to the inspection list.
                    Navigator.Navigate(InitScreen(ServiceConstants.QuickGoOcrEnabled == true ? ScreenType.QuickGoOCR : ScreenType.InspList), true);
                    break;

                case ApplicationOptions.Properties:
                    Navigator.Navigate(InitScreen(ScreenType.Properties), true);
                    break;

                default:
                    break;
            }
        }

        public void ShowUserOptions(List<ApplicationOption> optionList)
        {
            RefreshOptionDetailList(optionList);
        }

        private void RefreshOptionDetailList(List<ApplicationOption> optionList)
        {
            // The adapter's existing list is cleared and refilled rather than replaced, then every
            // item is redrawn.
            _adapter.DataSource.Clear();
            _adapter.DataSource.AddRange(optionList);
            _adapter.NotifyDataSetChanged();
        }
    }
}
