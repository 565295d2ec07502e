/*
 * Schedule frequencies numbered from zero: Daily is 0 and Immediately is 3.
 */
namespace VehicleAppraisal.Share
{
    public enum ScheduleType
    {
        Daily,
        Weekly,
        Monthly,
        Immediately
    }
}
