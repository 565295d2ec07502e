using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Step number passed to ConditionDescriptionFragment for interior damage.
    /// </summary>
    public enum TypeCondition
    {
        Interior = (int)AppraisalStep.InteriorCondition
    }
}
