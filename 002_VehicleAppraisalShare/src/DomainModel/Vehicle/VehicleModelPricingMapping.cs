/*
 * Links a vehicle to a model key in one pricing guide, with a below and an above price. The guide
 * uses the Enumerations enum, where Redbook is 1 and GlassGuide 2.
 */
using VehicleAppraisal.Share.Enumerations;

namespace VehicleAppraisal.Share.DomainModel.Vehicle
{
    public class VehicleModelPricingMapping
    {
        public int Id { get; set; }
        public int VehicleId { get; set; }
        public string SourceDescription { get; set; }
        public VehiclePricingGuideSource VehiclePricingGuideSourceId { get; set; }
        public int ModelPricingGuideKey { get; set; }
        public decimal BelowPrice { get; set; }
        public decimal AbovePrice { get; set; }
    }
}
