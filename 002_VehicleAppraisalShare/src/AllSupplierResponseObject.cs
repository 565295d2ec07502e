/*
 * Wraps a list of User objects, listed as suppliers, in a BaseResponseObject subclass.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class AllSupplierResponseObject : BaseResponseObject
    {
        public List<User> SupplierList { get; set; }

        public AllSupplierResponseObject()
        {
        }
    }
}
