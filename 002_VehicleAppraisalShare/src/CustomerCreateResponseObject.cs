/*
 * Carries the customer returned after a create call, plus the success flag.
 */
namespace VehicleAppraisal.Share
{
    public class CustomerCreateResponseObject : BaseResponseObject
    {
        public Customer Customer { get; set; }
    }
}
