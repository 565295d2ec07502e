/*
 * Uses the same numbers as Enumerations.VehiclePricingGuideSource but is a separate type, so
 * converting needs a cast; Glass is 2.
 */
namespace VehicleAppraisal.Share
{
    public enum VehiclePricingGuideSourceEnum
    {
        Redbook = 1,
        Glass
    }
}
