/*
 * Exterior condition status, with only an Active value from StatusInt.
 */
namespace VehicleAppraisal.Share
{
    public enum ExteriorConditionStatus
    {
        Active = StatusInt.Active
    }
}
