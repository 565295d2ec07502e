/*
 * Defines the option status enum, whose only member takes StatusInt.Active's value.
 */
namespace VehicleAppraisal.Share
{
    public enum OptionStatus
    {
        Active = StatusInt.Active
    }
}
