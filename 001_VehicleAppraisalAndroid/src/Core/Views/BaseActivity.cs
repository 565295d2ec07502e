using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;

using Fragment = Android.Support.V4.App.Fragment;

namespace VehicleAppraisal.Android.Core.Views
{
    /// <summary>
    /// Activity that hosts the app's screens as fragments in one container. Subclasses name the
    /// layout and the container; the base sets the layout, shows the first screen, and passes
    /// activity results and the back button on to the screen currently shown.
    /// </summary>
    public abstract class BaseActivity : AppCompatActivity
    {
        #region Properties
        protected abstract int ActivityLayoutResource { get; }
        protected abstract int FragmentContainerId { get; }

        /// <summary>
        /// The activity that was created last and is not yet destroyed, for code that is not handed
        /// a context.
        /// </summary>
        public static BaseActivity Current { get; private set; }

        /// <summary>
        /// The screen shown in the fragment container, or null before the first one is set.
        /// </summary>
        public Fragment ContentFragment => SupportFragmentManager.FindFragmentById(FragmentContainerId);
        #endregion

        #region Lifecycle events
        /// <summary>
        /// The layout is set here, so a subclass can look up its views right after calling base.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Current = this;
            SetContentView(ActivityLayoutResource);
        }

        protected override void OnDestroy()
        {
            if (Current == this)
            {
                Current = null;
            }

            base.OnDestroy();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Shows the fragment in the container without a back stack entry, tagged with its class
        /// name like the screens the navigator shows.
        /// </summary>
        public void SetContentFragment(Fragment fragment)
        {
            var transaction = SupportFragmentManager.BeginTransaction();
            transaction.Replace(FragmentContainerId, fragment, fragment.Class.SimpleName);
            transaction.Commit();
        }

        /// <summary>
        /// A screen that handles back itself gets the press. Otherwise the back stack is popped,
        /// and the activity closes once only the first screen is left.
        /// </summary>
        public override void OnBackPressed()
        {
            if (ContentFragment is IFragmentBackHandler backHandler)
            {
                backHandler.OnBackPressed();
                return;
            }

            if (SupportFragmentManager.BackStackEntryCount > 1)
            {
                SupportFragmentManager.PopBackStack();
            }
            else
            {
                Finish();
            }
        }
        #endregion

        #region Activity results
        /// <summary>
        /// Camera and gallery requests are started from the activity, so their results arrive here
        /// and are handed to the screen currently shown. Requests a fragment started itself carry
        /// the fragment's index in the upper 16 bits; the base class already delivers those.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if ((requestCode & unchecked((int)0xffff0000)) == 0)
            {
                ContentFragment?.OnActivityResult(requestCode, (int)resultCode, data);
            }
        }
        #endregion
    }
}
