namespace VehicleAppraisal.Share
{
    public enum TyreConditionStatus
    {
        Active = StatusInt.Active,
        /// <summary>
        /// Cleared by the user; the record is kept so the server can see the change.
        /// </summary>
        InactiveManual = StatusInt.Inactive
    }
}
