/*
 * The side a condition applies to: Exterior is 0, Interior is 1.
 */
namespace VehicleAppraisal.Share
{
    public enum VehicleConditionType
    {
        Exterior,
        Interior
    }
}
