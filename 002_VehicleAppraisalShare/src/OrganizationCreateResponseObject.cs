/*
 * Returns the created record typed as Customer, plus the success flag.
 */
namespace VehicleAppraisal.Share
{
    public class OrganizationCreateResponseObject : BaseResponseObject
    {
        public Customer Customer { get; set; }
    }
}
