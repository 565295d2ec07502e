/*
 * Interior condition status, with only an Active value from StatusInt.
 */
namespace VehicleAppraisal.Share
{
    public enum InteriorConditionStatus
    {
        Active = StatusInt.Active
    }
}
