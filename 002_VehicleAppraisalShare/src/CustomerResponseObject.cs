/*
 * Wraps a single customer together with the inherited success flag.
 */
namespace VehicleAppraisal.Share
{
    public class CustomerResponseObject : BaseResponseObject
    {
        public Customer Customer { get; set; }
    }
}
