/*
 * Carries a list of RedbookFamily objects in a BaseResponseObject subclass, with no conversion.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class RedbookFamiliesResponseObject : BaseResponseObject
    {
        public List<RedbookFamily> RedbookFamiliesResponse { set; get; }

        public RedbookFamiliesResponseObject()
        {
        }
    }
}
