/*
 * Wraps one User in a BaseResponseObject subclass.
 */
namespace VehicleAppraisal.Share
{
    public class UserResponseObject : BaseResponseObject
    {
        public User User { set; get; }

        public UserResponseObject()
        {
        }
    }
}
