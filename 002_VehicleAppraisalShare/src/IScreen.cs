/*
 * Base contract that the screen interfaces here extend: shared app, client and storage access, a
 * settable navigator, screen creation by ScreenType, progress and error dialogs, and turning an
 * image path into a string.
 */
namespace VehicleAppraisal.Share
{
    public interface IScreen
    {
        BaseApp AppInstance { get; }
        AppClient Client { get; }
        IAppStorage AppStorage { get; }
        BaseDatabaseStorage DatabaseStorage { get; }
        INavigator Navigator { get; set; }
        IScreen InitScreen(ScreenType screenType);
        void ShowProgressDialog();
        void DismissProgressDialog();
        void ShowErrorDialog(string error);
        string GetImageString(string imagePath);
    }
}
