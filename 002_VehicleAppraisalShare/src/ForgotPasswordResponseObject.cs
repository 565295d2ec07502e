/*
 * Adds nothing to the base type; only the success flag is returned.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class ForgotPasswordResponseObject : BaseResponseObject
    {
    }
}
