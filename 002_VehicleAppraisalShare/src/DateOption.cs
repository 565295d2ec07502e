/*
 * Date range choices; Custom and CustomDate are one value, 4, and compare equal.
 */
namespace VehicleAppraisal.Share
{
    public enum DateOption
    {
        Day=1,
        Week = 2,
        Month = 3,
        Custom = 4,
        CustomDate = Custom
    }
}
