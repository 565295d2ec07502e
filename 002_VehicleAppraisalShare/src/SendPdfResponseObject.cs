/*
 * Adds nothing to the base type; only the success flag is returned.
 */
namespace VehicleAppraisal.Share
{
    public class SendPdfResponseObject : BaseResponseObject
    {
    }
}
