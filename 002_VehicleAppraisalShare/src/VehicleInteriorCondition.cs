/*
 * Condition setting whose ConditionType is always Interior, fixed by the override.
 */
namespace VehicleAppraisal.Share
{
    public class VehicleInteriorCondition : VehicleConditionSetting
    {
        public override VehicleConditionType ConditionType => VehicleConditionType.Interior;
    }
}
