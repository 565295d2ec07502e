namespace VehicleAppraisal.Share
{
    public enum AppraisalValuerStatus
    {
        Active = StatusInt.Active,
        /// <summary>
        /// A valuer pre-selected for notification; CompletionShareBusiness.SyncValuers seeds these
        /// with the active status, so both share a value.
        /// </summary>
        Notified = Active
    }
}
