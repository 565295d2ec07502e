using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Step number passed to ConditionDescriptionFragment for exterior damage.
    /// </summary>
    public enum AppraisalType
    {
        Exterior = (int)AppraisalStep.ExteriorCondition
    }
}
