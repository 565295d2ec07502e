/*
 * Menu entries numbered from zero; the first five match LandingMenu by name and number.
 */
namespace VehicleAppraisal.Share
{
    public enum Menu
    {
        NewAppraisal,
        Retrieve,
        Insights,
        QuickGo,
        SupplierView,
        ChangePassword,
        Settings,
        LogOut
    }
}
