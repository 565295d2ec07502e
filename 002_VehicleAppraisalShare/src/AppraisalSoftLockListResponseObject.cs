/*
 * Wraps a list of appraisal soft locks with the inherited success flag; the list may be null.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class AppraisalSoftLockListResponseObject : BaseResponseObject
    {
        public List<AppraisalSoftLock> AppraisalSoftLockList { get; set; }
    }
}
