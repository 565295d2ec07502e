/*
 * Carries a list of RedBook values in a BaseResponseObject subclass.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class RedbookResponseObject : BaseResponseObject
    {
        public List<RedBook> RedbookResponse { set; get; }

        public RedbookResponseObject()
        {
        }
    }
}
