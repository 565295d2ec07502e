/*
 * A tab host that pairs a ViewPager with a TabLayout to show the search, recent and pending pages
 * of RetrievePagerAdapter. The starting tab index comes from the fragment arguments. Search data
 * handed in through SetPreloadSearchData is stored first and then forwarded to the search page
 * when the controls are bound. Page-change and back-button handlers are attached only between
 * resume and pause. Leaving the fragment always returns to the main page.
 */
using Android.OS;
using Android.Views;
using Android.Support.Design.Widget;
using Android.Support.V4.View;

using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class RetrieveFragment : BaseFragment, IFragmentBackHandler, View.IOnClickListener
    {
        private const string KeyPosition = "KeyPosition";
        private ViewPager _pager;
        private TabLayout _tab;
        private RetrievePagerAdapter _adapter;

        private AppraisalSearchResponseObject _preloadSearchData;
        private AppraisalResponseObject _preloadAppraisalData;
        private string _preloadSearchText;

        protected override int FragmentLayoutResId => Resource.Layout.RetrieveLayout;

        /// <summary>
        /// Stores the starting tab index under KeyPosition in the argument bundle, so the fragment
        /// can read it back in InitializeFragment.
        /// </summary>
        public static RetrieveFragment InitFragment(int position)
        {
            Bundle bundle = new Bundle();
            bundle.PutInt(KeyPosition, position);
            RetrieveFragment fragment = new RetrieveFragment
            {
                Arguments = bundle
            };
            return fragment;
        }

        protected override void BindControls(View rootView)
        {
            // GetItem returns the same fragment instance the pager will later show, so the preload
            // values reach the page that is displayed. SetPreloadSearchData must therefore be
            // called before this runs, because later calls no longer reach the search page.
            _adapter = new RetrievePagerAdapter(ChildFragmentManager);
            // Results handed over by QuickGo OCR go to the Search page before the pager creates it.
            (_adapter.GetItem(RetrievePagerAdapter.PageSearch) as SearchPageFragment).SetPreloadSearchData(_preloadSearchData, _preloadSearchText);
            _pager = rootView.FindViewById<LockableViewPager>(Resource.Id.pager);
            _pager.Adapter = _adapter;
            _tab = rootView.FindViewById<TabLayout>(Resource.Id.tabs);
            _tab.SetupWithViewPager(_pager);
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();

            // Without arguments, or without KeyPosition in them, the first tab (search) is shown.
            // This method uses _pager, so BindControls must have run before it.
            int pageIndex = 0;
            if (Arguments != null && Arguments.ContainsKey(KeyPosition))
            {
                pageIndex = Arguments.GetInt(KeyPosition, 0);
            }

            // The second argument turns off the scroll animation. The switch below then sets the
            // toolbar to match the chosen tab; an index other than 0, 1 or 2 leaves the toolbar
            // unchanged.
            _pager.SetCurrentItem(pageIndex, false);

            switch (pageIndex)
            {
                case RetrievePagerAdapter.PageSearch:
                    Toolbar.ReloadToolbar(ScreenType.SearchTab, false);
                    break;
                case RetrievePagerAdapter.PageRecent:
                    Toolbar.ReloadToolbar(ScreenType.RecentTab, false);
                    break;
                case RetrievePagerAdapter.PagePending:
                    Toolbar.ReloadToolbar(ScreenType.PendingTab, false);
                    break;
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Handlers are added here and removed in OnPause so they stay attached only once, and
            // only while the fragment is visible.
            _pager.PageSelected += OnPageSelected;
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            _pager.PageSelected -= OnPageSelected;
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);
        }

        private void OnPageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            // Hide soft keyboard
            SoftKeyboardUtil.HideKeyboard(Context);
            // InstantiateItem hands back the fragment the adapter holds for that position. Pages
            // that are not BasePagerFragment are skipped.
            BasePagerFragment pagerFragment = _adapter.InstantiateItem(_pager, e.Position) as BasePagerFragment;
            if (pagerFragment != null)
            {
                pagerFragment.PageSelected();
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

        public void OnBackPressed()
        {
            GoToMainPage();
        }

        /// <summary>
        /// Always reports no unsaved changes.
        /// </summary>
        protected override bool HasChanges()
        {
            return false;
        }

        /// <summary>
        /// Only stores the values; BindControls copies them into the search page.
        /// </summary>
        public void SetPreloadSearchData(AppraisalSearchResponseObject preloadSearchData, string preloadSearchText)
        {
            _preloadSearchData = preloadSearchData;
            _preloadSearchText = preloadSearchText;
        }
    }
}
