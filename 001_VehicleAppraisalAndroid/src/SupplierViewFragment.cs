/*
 * Hosts the supplier screen, a tab bar over a two-page pager of offer lists. InitFragment stores
 * the starting tab in the arguments, and BindControls builds the pager adapter and ties the tabs
 * to it. InitializeFragment sets the toolbar, jumps to the stored tab and starts the landing data
 * load, whose responses are passed on to LandingShareBusiness. Between OnResume and OnPause, each
 * page change tells the newly shown page to reload, and the toolbar back button returns to the
 * main page.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Views;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using static Android.Support.Design.Widget.BottomNavigationView;
using static Android.Support.V4.View.ViewPager;

namespace VehicleAppraisal.Android
{
    public class SupplierViewFragment : BaseFragment, IFragmentBackHandler, global::Android.Views.View.IOnClickListener, ILandingScreen
    {
        const string KeyPosition = "KeyPosition";

        ViewPager _pager;
        TabLayout _tab;

        LandingShareBusiness _landingSB;

        SupplierPagerAdapter _adapter;

        protected override int FragmentLayoutResId => Resource.Layout.content_supplier;

        public static SupplierViewFragment InitFragment(int position)
        {
            var retBundle = new Bundle();
            retBundle.PutInt(KeyPosition, position);

            var fragment = new SupplierViewFragment()
            {
                Arguments = retBundle
            };

            return fragment;
        }

        protected override void BindControls(View rootView)
        {
            // ChildFragmentManager ties the page fragments to this fragment's lifecycle rather
            // than to the activity's.
            _adapter = new SupplierPagerAdapter(ChildFragmentManager);

            _pager = rootView.FindViewById<LockableViewPager>(Resource.Id.pager);
            _pager.Adapter = _adapter;            

            _tab = rootView.FindViewById<TabLayout>(Resource.Id.tab);
            _tab.SetupWithViewPager(_pager);
        }

        protected async override void InitializeFragment()
        {
            base.InitializeFragment();

            Toolbar.ReloadToolbar(ScreenType.TabSupplier, false);

            int initialPosition = 0;
            if (Arguments != null && Arguments.ContainsKey(KeyPosition))
            {
                // If the arguments or the key are missing, the position stays 0, which is the
                // all-offers tab.
                initialPosition = Arguments.GetInt(KeyPosition, 0);
            }

            // Passing false switches tabs without the page animation.
            _pager.SetCurrentItem(initialPosition, false);

            _landingSB = new LandingShareBusiness(this);
            await _landingSB.InitializeData();
        }

        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseSuccess(sender, e);

            // Every response is also handed to the landing helper after the base handling. This
            // relies on _landingSB having been set in InitializeFragment.
            _landingSB.HandleInitDataSuccess(e);
        }

        public override void OnResume()
        {
            base.OnResume();

            _pager.PageSelected += OnPageSelected;
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);
        }

        public override void OnPause()
        {
            base.OnPause();

            _pager.PageSelected -= OnPageSelected;
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);
        }

        void OnPageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            SoftKeyboardUtil.HideKeyboard(Context, null);

            // GetItem returns the adapter's stored instance, so PageSelected reaches the fragment
            // the pager actually shows. Anything that is not a BasePagerFragment is skipped.
            var fragment = _adapter.GetItem(e.Position) as BasePagerFragment;
            if (fragment != null)
            {
                fragment.PageSelected();
            }
        }

        public void OnClick(View v)
        {
            int id = v.Id;

            if (id == Resource.Id.btn_back)
            {
                OnBackPressed();
            }
        }

        #region ILandingScreen implementation

        public void ShowUserOptions(List<ApplicationOption> optionList)
        {
        }

        #endregion

        public void OnBackPressed()
        {
            this.GoToMainPage();
        }

        /// <summary>
        /// This screen reports that it never has unsaved changes.
        /// </summary>
        protected override bool HasChanges()
        {
            return false;
        }
    }
}
