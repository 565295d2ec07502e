/*
 * Wraps one User in a BaseResponseObject subclass.
 */
namespace VehicleAppraisal.Share
{
    public class ValidateTokenResponseObject : BaseResponseObject
    {
        public User User { get; set; }

        public ValidateTokenResponseObject()
        {
        }
    }
}
