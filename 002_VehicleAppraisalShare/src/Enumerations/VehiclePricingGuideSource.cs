/*
 * Pricing guides: Redbook is 1, and GlassGuide follows implicitly as 2.
 */
namespace VehicleAppraisal.Share.Enumerations
{
    public enum VehiclePricingGuideSource
    {
        Redbook=1,
        GlassGuide
    }
}
