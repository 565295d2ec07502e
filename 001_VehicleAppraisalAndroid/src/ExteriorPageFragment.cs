/*
 * Hosts one exterior page in the pager. When initialized, it fills its fl_container with either
 * the tyre step (ExteriorSubFragment) or the condition step (ExteriorConditionFragment), chosen by
 * a flag passed through the fragment arguments.
 */
using Android.OS;
using Android.Views;
using System;
using VehicleAppraisal.Android;
using VehicleAppraisal.Share;
using Fragment = Android.Support.V4.App.Fragment;

namespace VehicleAppraisal.Android
{
    public class ExteriorPageFragment : BasePagerFragment
    {
        private const string KeyIsSub = "KeyIsSub";

        protected override int FragmentLayoutResId => Resource.Layout.mOS_FragmentExteriorPage;

        /// <summary>
        /// Stores isSub in the arguments bundle, so the choice survives when the system recreates
        /// the fragment.
        /// </summary>
        public static ExteriorPageFragment InitFragment(bool isSub)
        {
            Bundle bundle = new Bundle();
            bundle.PutBoolean(KeyIsSub, isSub);
            var fragment = new ExteriorPageFragment();
            fragment.Arguments = bundle;
            return fragment;
        }

        protected override void BindControls(View rootView)
        {
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();

            var isSub = false;
            // Missing arguments or a missing key default to the condition step.
            if (Arguments != null && Arguments.ContainsKey(KeyIsSub))
            {
                isSub = Arguments.GetBoolean(KeyIsSub, false);
            }

            Fragment fragment = null;
            if (isSub)
            {
                fragment = new ExteriorSubFragment();
            }
            else
            {
                fragment = new ExteriorConditionFragment();
            }

            // Uses ChildFragmentManager, so the nested fragment is owned by this page.
            ChildFragmentManager.BeginTransaction().Replace(Resource.Id.fl_container, fragment).Commit();
        }
    }
}
