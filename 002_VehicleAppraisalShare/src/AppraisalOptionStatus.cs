/*
 * Option states, taking their Active and Inactive values from StatusInt.
 */
namespace VehicleAppraisal.Share
{
    public enum AppraisalOptionStatus
    {
        Active = StatusInt.Active,
        Inactive = StatusInt.Inactive
    }
}
