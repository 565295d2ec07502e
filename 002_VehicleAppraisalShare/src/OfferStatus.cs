namespace VehicleAppraisal.Share
{
    /// <summary>
    /// AppraisalStatus of a supplier offer. Offers 1 to 10 carry the texts of
    /// AppraisalSupplierOffer.StatusString; a supplier notified without an offer has none of them.
    /// </summary>
    public enum OfferStatus
    {
        NotifiedWithoutOffer = 0
    }
}
