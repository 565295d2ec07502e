/*
 * Condition setting with an optional default cost. The base ConditionType returns the enum's
 * default value unless a subclass overrides it.
 */
namespace VehicleAppraisal.Share
{
    public class VehicleConditionSetting
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public decimal? DefaultCost { get; set; }
        public int StatusId { get; set; }
        public virtual VehicleConditionType ConditionType { get; }
    }
}
