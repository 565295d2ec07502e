/*
 * Numbers the nine appraisal steps 1 to 9 in order, so steps compare or cast by number.
 */
namespace VehicleAppraisal.Share
{
    public enum AppraisalStep
    {
        VehicleIdentification = 1,
        ExteriorCondition = 2,
        InteriorCondition = 3,
        Inclusions = 4,
        Options=5,
        Image=6,
        MechanicalCost=7,
        AppraisalReview=8,
        Price=9
    }
}
