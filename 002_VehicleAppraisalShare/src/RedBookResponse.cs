/*
 * Wraps a single RedBook value under the name Vehicle.
 */
namespace VehicleAppraisal.Share
{
    public class RedBookResponse : BaseResponseObject
    {
        public RedBook Vehicle { get; set; }

        public RedBookResponse()
        {
        }
    }
}
