/*
 * Carries a list of RedbookMake objects in a BaseResponseObject subclass, with no conversion.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class RedbookMakeResponseObject : BaseResponseObject
    {
        public List<RedbookMake> RedbookMakeResponse { set; get; }

        public RedbookMakeResponseObject()
        {
        }
    }
}
