/*
 * Root of the response types here; its single flag tells callers whether the request succeeded.
 */
namespace VehicleAppraisal.Share
{
    public abstract class BaseResponseObject
    {
        public bool IsSuccess { get; set; }
    }
}
