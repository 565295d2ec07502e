/*
 * Hosts either the interior-condition page or its sub page inside the shadow container. The choice
 * depends on a boolean passed through the fragment arguments.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;

namespace VehicleAppraisal.Android
{
    public class InteriorPageFragment : BasePagerFragment
    {
        private const string KeyIsSub = "KeyIsSub";
        protected override int FragmentLayoutResId => Resource.Layout.fragment_interior_page;

        /// <summary>
        /// The flag goes into the argument Bundle, so it is available when InitializeFragment runs.
        /// </summary>
        public static InteriorPageFragment InitFragment(bool isSub)
        {
            Bundle bundle = new Bundle();
            bundle.PutBoolean(KeyIsSub, isSub);
            return new InteriorPageFragment { Arguments = bundle };
        }

        protected override void BindControls(View rootView)
        {
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();
            var isSub = false;
            // With no arguments or no key, isSub stays false and InteriorConditionFragment is
            // shown.
            if (Arguments != null && Arguments.ContainsKey(KeyIsSub))
            {
                isSub = Arguments.GetBoolean(KeyIsSub);
            }
            Fragment fragment = null;
            if (isSub)
            {
                fragment = new InteriorSubFragment();
            }
            else
            {
                fragment = new InteriorConditionFragment();
            }
            
            // The child fragment manager nests the chosen page inside this fragment.
            ChildFragmentManager.BeginTransaction()
               .Replace(Resource.Id.shadow, fragment)
               .Commit();
        }
    }
}
