/*
 * Screen navigation: push, push as the new root, go back one step, or go back to the root; callers
 * can set LastRootScreen.
 */
namespace VehicleAppraisal.Share
{
    public interface INavigator
    {
        IScreen LastRootScreen { get; set; }
        void Navigate(IScreen screen, bool isAnimated = true);
        void NavigateAsRoot(IScreen screen, bool isAnimated = true);
        void NavigateBack();
        void NavigateBackToRoot();
    }
}
