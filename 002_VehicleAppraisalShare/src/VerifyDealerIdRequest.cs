/*
 * Request carrying only a dealer id string, using default JSON naming.
 */
namespace VehicleAppraisal.Share
{
    public class VerifyDealerIdRequest
    {
        public string DealerId { get; set; }
    }
}
