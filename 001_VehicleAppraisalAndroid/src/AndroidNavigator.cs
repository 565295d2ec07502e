/*
 * Swaps fragments in a single container through the support FragmentManager to move between
 * screens. Every navigation pushes a back-stack entry, and entries for screens marked with
 * RootScreenAttribute are named after the fragment's class so that later calls can pop back to
 * them. LastRootScreen holds the most recently shown root and is shared by the navigate and back
 * methods.
 */
using Android.Support.V4.App;

using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Attributes;

namespace VehicleAppraisal.Android
{
    public class AndroidNavigator : INavigator
    {
        protected int FragmentContainerId { get; private set; }
        protected FragmentManager FragmentManager { get; private set; }

        protected int EnterAnimation { get; set; }
        protected int ExitAnimation { get; set; }
        protected int PopEnterAnimation { get; set; }
        protected int PopExitAnimation { get; set; }

        public IScreen LastRootScreen { get; set; }

        public AndroidNavigator(int fragmentContainerId, FragmentManager fragmentManager)
        {
            FragmentContainerId = fragmentContainerId;
            FragmentManager = fragmentManager;

            EnterAnimation = Resource.Animation.slide_in_right;
            ExitAnimation = Resource.Animation.slide_out_left;
            PopEnterAnimation = Resource.Animation.slide_in_right;
            PopExitAnimation = Resource.Animation.slide_out_left;
        }

        public void Navigate(IScreen screen, bool isAnimated = true)
        {
            // Screens that are not Fragments are ignored, so nothing is shown and LastRootScreen
            // is left unchanged.
            Fragment fragment = screen as Fragment;
            if (fragment != null)
            {
                FragmentTransaction transaction = FragmentManager.BeginTransaction();

                if (isAnimated)
                {
                    transaction.SetCustomAnimations(EnterAnimation, ExitAnimation, PopEnterAnimation, PopExitAnimation);
                }
                transaction.Replace(FragmentContainerId, fragment, fragment.Class.SimpleName);

                //Root可加入回退栈
                bool isRootScreen = IsRootScreen(screen);
                // Every screen gets a back-stack entry, but only root entries carry a name, so
                // popping by name can only target a root screen.
                transaction.AddToBackStack(isRootScreen ? fragment.Class.SimpleName : null);

                transaction.Commit();

                if (isRootScreen)
                {
                    LastRootScreen = screen;
                }
            }
        }

        private bool IsRootScreen(IScreen screen)
        {
            // Inherited attributes count, so a subclass of a root screen is also a root.
            var rootScreenAttributes = screen.GetType().GetCustomAttributes(typeof(RootScreenAttribute), true);
            return rootScreenAttributes.Length > 0;
        }

        public void NavigateAsRoot(IScreen screen, bool isAnimated = true)
        {
            bool isRootScreen = IsRootScreen(screen);
            // A root screen empties the whole back stack (null name with Inclusive). Any other
            // screen pops down to the last root's entry and keeps it, so the new screen sits above
            // that root. If no root was recorded, nothing is popped.
            if (isRootScreen)
                FragmentManager.PopBackStack(null, PopBackStackFlags.Inclusive);
            else
            {
                if (LastRootScreen is Fragment LastRootFragment)
                {
                    FragmentManager.PopBackStack(LastRootFragment.Class.SimpleName, 0);
                }
            }
            Navigate(screen, isAnimated);
        }

        public void NavigateBack()
        {
            var currentFragment = FragmentManager.FindFragmentById(FragmentContainerId);
            // Before the pop, the target fragment is told the current screen was cancelled (result
            // code 0, null data).
            currentFragment?.TargetFragment?.OnActivityResult(currentFragment.TargetRequestCode, 0, null);

            FragmentManager.PopBackStack();
        }

        public void NavigateBackToRoot()
        {
            var currentFragment = FragmentManager.FindFragmentById(FragmentContainerId);
            currentFragment?.TargetFragment?.OnActivityResult(currentFragment.TargetRequestCode, 0, null);

            // Pops to the last root entry but keeps it; if no root was recorded, the back stack is
            // left as is.
            if (LastRootScreen is Fragment LastRootFragment)
            {
                FragmentManager.PopBackStack(LastRootFragment.Class.SimpleName, 0);
            }
        }
    }
}
