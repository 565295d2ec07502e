/*
 * Adds nothing to the base type, so the reply conveys only the success flag.
 */
namespace VehicleAppraisal.Share
{
    public class AppraisalValidateValuerResponseObject : BaseResponseObject
    {
    }
}
