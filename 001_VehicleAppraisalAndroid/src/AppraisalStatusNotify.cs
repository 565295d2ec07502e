using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Status of an appraiser picked for notification; like EncumbranceShareBusiness, new entries
    /// start with the active status.
    /// </summary>
    public enum AppraisalStatusNotify
    {
        NotYet = (int)StatusInt.Active
    }
}
