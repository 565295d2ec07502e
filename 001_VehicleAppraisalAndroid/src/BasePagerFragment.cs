using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Base for a page inside a ViewPager of a hosting screen. The host owns the toolbar and the
    /// drawers, so a page only takes the shared services; the host tells a page when it is shown
    /// or left and asks it whether its input is valid before moving on.
    /// </summary>
    public abstract class BasePagerFragment : BaseFragment
    {
        protected const string ServiceAppraisalPrintPdfTag = ServiceConstants.ServiceAppraisalPrintPdfTag;

        /// <summary>
        /// Unlike BaseFragment, this leaves the toolbar, its sub-menu handler and the drawers as
        /// the hosting screen set them, because pages are created after their host.
        /// </summary>
        protected override void InitializeFragment()
        {
            if (Activity is MainActivity mainActivity)
            {
                Navigator = mainActivity.Navigator;
                Toolbar = mainActivity.Toolbar;
                Client = mainActivity.Client;
                AppStorage = mainActivity.AppStorage;
                DatabaseStorage = mainActivity.DatabaseStorage;
            }
        }

        /// <summary>
        /// Called by the host when this page becomes the current page.
        /// </summary>
        public virtual void PageSelected()
        {
        }

        /// <summary>
        /// Called by the host when it moves away from this page.
        /// </summary>
        public virtual void PageUnselected()
        {
        }

        /// <summary>
        /// Pages without input are always valid; pages with required fields override this and
        /// show their field errors.
        /// </summary>
        public virtual bool IsPageValidated()
        {
            return true;
        }
    }
}
