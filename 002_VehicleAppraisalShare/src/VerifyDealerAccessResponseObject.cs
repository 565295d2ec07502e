/*
 * Adds an access-validity flag alongside the inherited success flag.
 */
using System;

namespace VehicleAppraisal.Share
{
    public class VerifyDealerAccessResponseObject : BaseResponseObject
    {
        public Boolean IsValidAccess { get; set; }
    }
}
