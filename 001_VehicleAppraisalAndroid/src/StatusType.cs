using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// StatusId of an option type: enabled is the active status, disabled the inactive one.
    /// </summary>
    public enum StatusType
    {
        Enable = (int)StatusInt.Active,
        Disable = (int)StatusInt.Inactive
    }
}
