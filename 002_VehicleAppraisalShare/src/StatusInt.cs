/*
 * Status codes with Active as 1 and Inactive as 2; the default value 0 has no name.
 */
namespace VehicleAppraisal.Share
{
    public enum StatusInt
    {
        Active = 1,
        Inactive = 2
    }
}
