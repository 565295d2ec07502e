/*
 * Wraps one User in a BaseResponseObject subclass.
 */
namespace VehicleAppraisal.Share
{
    public class GetUserInfoResponseObject : BaseResponseObject
    {
        public User User { set; get; }

        public GetUserInfoResponseObject()
        {
        }
    }
}
