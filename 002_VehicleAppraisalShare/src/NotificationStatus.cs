namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Notification state of an AppraisalSupplierOffer; shares its values with
    /// AppraisalSupplierOfferStatus, which is read from the same field.
    /// </summary>
    public enum NotificationStatus
    {
        Sent = AppraisalSupplierOfferStatus.Active,
        Cancelled = AppraisalSupplierOfferStatus.Inactive
    }
}
