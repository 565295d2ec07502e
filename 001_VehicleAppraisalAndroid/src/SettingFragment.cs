/*
 * Shows the settings menu, as a grid on tablets and a vertical list otherwise. The items come from
 * SettingsShareBusiness, and a tapped item goes back to it by position. On opening, the fragment
 * also asks LandingShareBusiness to load data and forwards every successful reply to it. Back,
 * from the toolbar button or the system, sends appraisers, valuers and salespeople to the main
 * page. An admin must press back twice within the delay to finish the activity.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Attributes;

namespace VehicleAppraisal.Android
{
    public class SettingFragment : BaseFragment, View.IOnClickListener, IFragmentBackHandler, ILandingScreen
    {
        #region Constructors
        #endregion Constructors
        #region Properties
        /// <summary>
        /// Set by an admin's first back press and cleared by a delayed callback; a second press
        /// while it is true finishes the activity.
        /// </summary>
        private bool ExitAppOnBack
        {
            get;
            set;
        }

        /// <summary>
        /// Window in milliseconds, as passed to PostDelayed; set in InitializeFragment.
        /// </summary>
        private int ExitAppOnBackDelay
        {
            get;
            set;
        }

        protected override int FragmentLayoutResId
        {
            get => Resource.Layout.fragment_setting;
        }
        #endregion Properties

        #region Public Methods        

        public void OnClick(View v)
        {
            int id = v.Id;

            if (id == Resource.Id.btn_back)
            {
                OnBackPressed();
            }
        }

        /// <summary>
        /// Roles are checked in order, so a user who is both admin and appraiser goes to the main
        /// page. A user with none of the four roles gets no response at all.
        /// </summary>
        public void OnBackPressed()
        {
            if (AppInstance.CurrentUser.IsAppraiser || AppInstance.CurrentUser.IsValuer || AppInstance.CurrentUser.IsSalesperson)
            {
                GoToMainPage();
            }
            else if (AppInstance.CurrentUser.IsAdmin)
            {
                if (ExitAppOnBack)
                {
                    Activity.Finish();
                }
                else
                {
                    ExitAppOnBack = true;
                    Toast.MakeText(Context, "Please click BACK again to exit", ToastLength.Short).Show();
                    // For example, a first press at 0 ms arms the flag. A press at 1500 ms exits,
                    // while a press at 2500 ms only shows the toast again and re-arms the flag.
                    new Handler().PostDelayed(() => ExitAppOnBack = false, ExitAppOnBackDelay);
                }
            }
        }

        public void ShowUserOptions(List<ApplicationOption> optionList)
        {
        }

        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// The adapter gets a new list filled from CreateSettings. InitializeData runs last, and
        /// because the method is async void, callers do not wait for it.
        /// </summary>
        protected override async void InitializeFragment()
        {
            base.InitializeFragment();

            Toolbar.ReloadToolbar(ScreenType.Setting, false);
            _settingsShareBusiness = new SettingsShareBusiness(this);
            _landingShareBusiness = new LandingShareBusiness(this);
            ExitAppOnBack = false;
            ExitAppOnBackDelay = 2000;

            _adapter = new SettingAdapter(new List<MenuSettingItem>(_settingsShareBusiness.CreateSettings()), Resource.Layout.item_menu_setting);
            _rvSetting.SetAdapter(_adapter);

            await _landingShareBusiness.InitializeData();
        }

        protected override void BindControls(View rootView)
        {
            _rvSetting = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rv_settings);

            // Tablets take their column count from a resource integer.
            if (CompatibilityUtil.IsTablet(Context))
            {
                _rvSetting.SpanCount = Resources.GetInteger(Resource.Integer.menu_item_span_count);
                _rvSetting.LayoutType = RecyclerViewType.Grid;
            }
            else
            {
                _rvSetting.LayoutType = RecyclerViewType.ListVertical;
            }
        }

        private void SettingMenuItemClick(object sender, ItemClickEventArgs<MenuSettingItem> e)
        {
            _settingsShareBusiness.HandleSettingMenuItemClick(e.Position);
        }

        /// <summary>
        /// Item-click and toolbar handlers are attached here and removed in OnPause; passing null
        /// there clears the toolbar listener.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            _adapter.ItemClicked += SettingMenuItemClick;

            Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);
        }

        public override void OnPause()
        {
            base.OnPause();

            _adapter.ItemClicked -= SettingMenuItemClick;

            Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);
        }

        /// <summary>
        /// Every successful reply is forwarded to HandleInitDataSuccess whatever its tag.
        /// </summary>
        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseSuccess(sender, e);

            _landingShareBusiness.HandleInitDataSuccess(e);
        }

        protected override bool HasChanges()
        {
            return false;
        }
        #endregion Private Methods

        #region Fields
        private AndroidRecyclerView _rvSetting;
        private SettingAdapter _adapter;

        private SettingsShareBusiness _settingsShareBusiness;
        private LandingShareBusiness _landingShareBusiness;
        #endregion Fields
    }
}
