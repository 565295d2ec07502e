/*
 * Condition setting whose ConditionType is always Exterior, fixed by the override.
 */
namespace VehicleAppraisal.Share
{
    public class VehicleExteriorCondition : VehicleConditionSetting
    {
        public override VehicleConditionType ConditionType => VehicleConditionType.Exterior;
    }
}
