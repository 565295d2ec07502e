/*
 * Appraiser states, sharing their values with StatusInt's Active and Inactive codes.
 */
namespace VehicleAppraisal.Share
{
    public enum AppraisalAppraiserStatus
    {
        Active = StatusInt.Active,
        Inactive = StatusInt.Inactive
    }
}
