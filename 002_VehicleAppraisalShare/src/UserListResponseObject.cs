/*
 * Carries a list of User objects in a BaseResponseObject subclass.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class UserListResponseObject : BaseResponseObject
    {
        public List<User> UserList { get; set; }

        public UserListResponseObject()
        {
        }
    }
}
