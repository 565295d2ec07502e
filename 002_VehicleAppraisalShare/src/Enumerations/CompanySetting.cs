/*
 * Company setting ids numbered 1 to 19 with no gaps. Each member pins its number explicitly, so
 * reordering the lines keeps the values, and a new setting needs a fresh number from 20 on.
 */
namespace VehicleAppraisal.Share.Enumerations
{
    public enum CompanySetting
    {
        DMSIntegration=1,
        VehiclePricingGuideSource=2,
        VehicleExternalLookupSource=3,
        StarValue=4,
        CacheDuration=5,
        OdometerUnit=6,
        CurrencySymbol=7,
        PPSRIntegration=8,
        PPSRUsername=9,
        PPSRPassword=10,
        StarValueEffectsTradeValue=11,
        AllowCreateCustomer=12,
        AppraisalExpiryDays=13,
        AppraisalRetentionDays=14,
        RedBookDirect = 15,
        Country=16,
        State=17,
        QuickGoOcrEnabled=18,
        MotorWeb = 19,
    }
}
