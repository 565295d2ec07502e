/*
 * Wraps a single AppraisalSoftLock under the name SoftLock.
 */
namespace VehicleAppraisal.Share
{
    public class SoftLockResponseObject : BaseResponseObject
    {
        public AppraisalSoftLock SoftLock { get; set; }

        public SoftLockResponseObject()
        {
        }
    }
}
