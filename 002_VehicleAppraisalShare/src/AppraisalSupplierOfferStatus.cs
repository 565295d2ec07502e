/*
 * Supplier offer states, with StatusInt's Active and Inactive values.
 */
namespace VehicleAppraisal.Share
{
    public enum AppraisalSupplierOfferStatus
    {
        Active = StatusInt.Active,
        Inactive = StatusInt.Inactive
    }
}
