/*
 * Carries RedbookBody objects directly, unlike the Redbook responses that receive plain strings
 * and convert them.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class RedbookBodiesResponseObject : BaseResponseObject
    {
        public List<RedbookBody> RedbookBodyResponse { set; get; }

        public RedbookBodiesResponseObject()
        {
        }
    }
}
