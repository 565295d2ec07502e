using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Status of a newly placed damage marker. It is the active status, which is the only one
    /// InteractiveView.DrawVehicleConditions draws.
    /// </summary>
    public enum AppraisalConditionStatusType
    {
        ConditionStatusTypeNew = (int)StatusInt.Active
    }
}
