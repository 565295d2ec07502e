/*
 * Five landing items, numbered implicitly from zero in listed order.
 */
namespace VehicleAppraisal.Share
{ 
    public enum LandingMenu
    {
        NewAppraisal,
        Retrieve,
        Insights,
        QuickGo,
        SupplierView,
    }
}
